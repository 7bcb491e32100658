/*
 * View model bound to one page, which it receives at construction. It exposes a notifying Pages
 * sequence and a load command guarded by IsBusy.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using DraveRix.Utils;
using DraveRix.Pages;
using DraveRix.Services;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.ViewModels
{
    public class PageViewModel : BaseViewModel
    {
        public PageViewModel(AbsPage page)
        {
            this.CurrentPage = page;
        }

        public const string PagesPropertyName = "Pages";
        private IEnumerable<PageModel> mvPages;
        public IEnumerable<PageModel> Pages
        {
            set { SetProperty(ref mvPages, value, PagesPropertyName); }
            get { return mvPages; }
        }

        #region Private Methods

        private Command loadItemsCommand;

        public Command LoadItemsCommand
        {
            // The command is created on first access and the same instance is returned afterwards.
            get { return loadItemsCommand ?? (loadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand())); }
        }

        private async Task ExecuteLoadItemsCommand()
        {
            // A second run that starts while one is active returns at once. The finally block
            // clears IsBusy even if loading throws.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {

            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

    }
}
