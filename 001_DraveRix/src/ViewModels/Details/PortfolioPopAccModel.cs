/*
 * Holds the trading accounts offered in a portfolio popup and the one currently selected.
 */
using DraveRix.Common;

namespace DraveRix.ViewModels.Details
{
    public class PortfolioPopAccModel : BaseDataObject
    {
        private ObservableRangeCollection<TradingAccountItem> _accountList = new ObservableRangeCollection<TradingAccountItem>();

        /// <summary>
        /// AccountList starts empty and its setter bypasses SetProperty. SelectAccItemModel goes
        /// through SetProperty but is not checked against the list.
        /// </summary>
        public ObservableRangeCollection<TradingAccountItem> AccountList
        {
            get => _accountList;
            set => _accountList = value;
        }

        private TradingAccountItem _selectAccItemModel;
        public TradingAccountItem SelectAccItemModel
        {
            get => _selectAccItemModel;
            set => SetProperty(ref _selectAccItemModel, value);
        }
    }
}
