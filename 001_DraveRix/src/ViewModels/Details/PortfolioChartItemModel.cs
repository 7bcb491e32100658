/*
 * Holds the data for one portfolio chart entry: nested lists of donut chart items, a first-item
 * flag, headline and notice text, and left and right pairs of color and description.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace DraveRix.ViewModels.Details
{
    public class PortfolioChartItemModel : BaseDataObject
    {
        /// <summary>
        /// Starts as an empty list of lists, so reading ChartDatas before any assignment gives an
        /// empty outer list rather than null.
        /// </summary>
        private List<List<DonutChartItemModel>> _chartDatas = new List<List<DonutChartItemModel>>();
        public bool IsFirstItem
        {
            get;
            set;
        }

        public string MostProfitableStockText
        {
            get;
            set;
        }

        public string NoticeText
        {
            get;
            set;
        }

        /// <summary>
        /// The setter stores the new list directly without SetProperty, so replacing it skips the
        /// base class's change handling.
        /// </summary>
        public List<List<DonutChartItemModel>> ChartDatas
        {
            get => _chartDatas;
            set => _chartDatas = value;
        }

        private Color _leftFieldColor;
        public Color LeftFieldColor
        {
            get => _leftFieldColor;
		    set => SetProperty(ref _leftFieldColor, value);
        }

        private string _leftFieldDesc;
        public string LeftFieldDesc
        {
            get => _leftFieldDesc;
		    set => SetProperty(ref _leftFieldDesc, value);
        }

        private Color _rightFieldColor;
        public Color RightFieldColor
        {
            get => _rightFieldColor;
		    set => SetProperty(ref _rightFieldColor, value);
        }

        private string _rightFieldDesc;
        public string RightFieldDesc
        {
            get => _rightFieldDesc;
		    set => SetProperty(ref _rightFieldDesc, value);
        }


    }
}
