/*
 * Handles a tap on the market quote page's empty view by clearing the empty state and reloading
 * the watchlist.
 */
using System;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.ViewModels.Market;
namespace DraveRix.Pages.Market
{
    public partial class MarketQuotePage : AbsPage
    {
		private void OnTappedEmptyView(object sender, EventArgs e)
		{
            mvViewModel.IsEmpty = false;
            // The casts throw InvalidCastException unless e is AbsEventArgs<ArgumentInfo> and
            // ArgumentValue holds a boxed bool.
            var argument = (bool)((AbsEventArgs<ArgumentInfo>)e).Value.ArgumentValue;
            mvViewModel.LoadWatchlistCommand.Execute(null);
		}
    }
}
