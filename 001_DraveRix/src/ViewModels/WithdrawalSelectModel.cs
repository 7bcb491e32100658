/*
 * Bindable holder for a collection of withdrawal choices and the one currently selected.
 */
using System.Runtime.CompilerServices;

using DraveRix.Common;
using DraveRix.Pages;
using DraveRix.Services;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;

namespace DraveRix.ViewModels
{
    public class WithdrawalSelectModel : BaseViewModel
    {
        public WithdrawalSelectModel()
        {
        }

        ObservableRangeCollection<Details.WithdrawalSelectItem> _selectItems = new ObservableRangeCollection<Details.WithdrawalSelectItem>();
        public ObservableRangeCollection<Details.WithdrawalSelectItem> SelectItems
        {
            get { return _selectItems; }
            // This setter raises no change notification, unlike SelectItemModel's. Bindings follow
            // changes made to the collection's contents.
            set { _selectItems = value; }
        }
        Details.WithdrawalSelectItem _selectItemModel;
        public Details.WithdrawalSelectItem SelectItemModel
        {
            get { return _selectItemModel; }
            // Selection changes raise a notification through SetProperty.
            set { SetProperty(ref _selectItemModel, value); }
        }
    }
}
