/*
 * Loads the user's watchlists and lets the user add, rename and delete custom ones. Each operation
 * builds a request model and sends it through ServicesDispatcher, and every reply arrives at one
 * RequsetCallBack, which branches on the response type. A load reply fills two collections split
 * by category, picks the selected list, and resizes both list views from the row count. A
 * successful add, rename or delete triggers a full reload rather than an in-place edit. Load uses
 * IsBusy, while create, rename and delete each have their own busy flag that gates its command.
 */
using System.Threading.Tasks;
using DraveRix.Extensions;
using DraveRix.Models.RespModel;
using DraveRix.ViewModels.Details;
using DraveRix.Common;
using DraveRix.Theme;
using Xamarin.Forms;
using DraveRix.Runtime;
using DraveRix.Models.ReqModel;
using DraveRix.Services;
using DraveRix.Enums.String;
using DraveRix.Utils;

namespace DraveRix.ViewModels.Market
{
    public class WatchlistsViewModel : BaseViewModel
    {
        /// <summary>
        /// Fixed at construction and used only to size the two list views in
        /// CalculateListViewHeight.
        /// </summary>
        private double mvListViewHeaderHeight;
        private int mvRowHeight;

        public WatchlistsViewModel(double pListViewHeaderHeight, int pRowHeight)
        {
            mvListViewHeaderHeight = pListViewHeaderHeight;
            mvRowHeight = pRowHeight;

            // Both lists start at header height, which matches the size of an empty list.
            CustomWatchListHeight = mvListViewHeaderHeight;
            PreDefineListHeight = mvListViewHeaderHeight;
        }

        public string DefaultNewWatchlistTitle
        {
            get
            {
                // Recomputed on each read from the current custom count; for example, 2 custom
                // lists give the label followed by " 3".
                return ThemeUtils.GetLabel("LabelDefalutWatchlistTitle") + " " + (CustomWatchList.Count + 1);
            }
        }

        private string _addWatchlistPopupEntryText;
        public string AddWatchlistPopupEntryText
        {
            get
            {
                return _addWatchlistPopupEntryText;
            }
            set
            {
                SetProperty(ref _addWatchlistPopupEntryText, value);
            }
        }

        private double _customWatchListHeight;
        public double CustomWatchListHeight
        {
            get
            {
                return _customWatchListHeight;
            }
            set
            {
                SetProperty(ref _customWatchListHeight, value);
            }
        }

        private double _preDefineListHeight;
        public double PreDefineListHeight
        {
            get
            {
                return _preDefineListHeight;
            }
            set
            {
                SetProperty(ref _preDefineListHeight, value);
            }
        }

        /// <summary>
        /// Cleared when a load starts, then set in the load callback to the list marked as
        /// selected.
        /// </summary>
        private WatchlistItemModel _curSelectItemModel;
        public WatchlistItemModel CurSelectItemModel
        {
            get
            {
                return _curSelectItemModel;
            }
            set
            {
                SetProperty(ref _curSelectItemModel, value);
            }
        }

        /// <summary>
        /// Turned off while any request is in flight, and turned back on after a load finishes or
        /// after an add, rename or delete fails.
        /// </summary>
        private bool _isCreateImageEnable = false;
        public bool IsCreateImageEnable
        {
            get
            {
                return _isCreateImageEnable;
            }
            set
            {
                SetProperty(ref _isCreateImageEnable, value);
            }
        }

        /// <summary>
        /// Name of the list to delete; it is read when the delete request is built.
        /// </summary>
        private string _deleteItemName;
        public string DeleteItemName
        {
            get
            {
                return _deleteItemName;
            }
            set
            {
                SetProperty(ref _deleteItemName, value);
            }
        }

        /// <summary>
        /// Name and new title are read together when the rename request is built.
        /// </summary>
        private string _renameItemName;
        public string RenameItemName
        {
            get
            {
                return _renameItemName;
            }
            set
            {
                SetProperty(ref _renameItemName, value);
            }
        }

        private string _renameItemTitle;
        public string RenameItemTitle
        {
            get
            {
                return _renameItemTitle;
            }
            set
            {
                SetProperty(ref _renameItemTitle, value);
            }
        }

        /// <summary>
        /// There is one busy flag per operation, so each command's can-execute predicate tracks
        /// only its own request.
        /// </summary>
        private bool _isBusyCreate = false;
        public bool IsBusyCreate
        {
            get
            {
                return _isBusyCreate;
            }
            set
            {
                SetProperty(ref _isBusyCreate, value);
            }
        }

        private bool _isBusyRename = false;
        public bool IsBusyRename
        {
            get
            {
                return _isBusyRename;
            }
            set
            {
                SetProperty(ref _isBusyRename, value);
            }
        }

        private bool _isBusyDelete = false;
        public bool IsBusyDelete
        {
            get
            {
                return _isBusyDelete;
            }
            set
            {
                SetProperty(ref _isBusyDelete, value);
            }
        }

        /// <summary>
        /// Filled in place by the load callback and cleared at the start of each load;
        /// DefaultNewWatchlistTitle and CalculateListViewHeight read its count.
        /// </summary>
        private ObservableRangeCollection<WatchlistItemModel> _customWatchList = new ObservableRangeCollection<WatchlistItemModel>();
        public ObservableRangeCollection<WatchlistItemModel> CustomWatchList
        {
            get
            {
                return _customWatchList;
            }
            set
            {
                _customWatchList = value;
                OnPropertyChanged("GetCustomWatchList");
            }
        }

        private ObservableRangeCollection<WatchlistItemModel> _preDefineWatchList = new ObservableRangeCollection<WatchlistItemModel>();
        public ObservableRangeCollection<WatchlistItemModel> PreDefineWatchList
        {
            get
            {
                return _preDefineWatchList;
            }
            set
            {
                _preDefineWatchList = value;
                OnPropertyChanged("GetPreDefineWatchList");
            }
        }

        #region LoadWatchlistInfo

        private Command _loadWatchlistInfoCommand;
        public Command LoadWatchlistInfoCommand
        {
            get
            {
                return _loadWatchlistInfoCommand ?? (_loadWatchlistInfoCommand = new Command(async () =>
                    await ExecuteLoadWatchlistInfoCommand(), () => !IsBusy));
            }
        }

        private async Task ExecuteLoadWatchlistInfoCommand()
        {
            LoadWatchlistInfoCommand.ChangeCanExecute();

            if (IsBusy)
            {
                return;
            }

            // IsBusy blocks another load until the reply clears it, and IsRefreshing stays on
            // until that point as well.
            IsBusy = true;
            IsRefreshing = true;
            IsCreateImageEnable = false;
            // Both lists and the selection are emptied before the request, so the view never mixes
            // old entries with freshly loaded ones.
            CustomWatchList.Clear();
            PreDefineWatchList.Clear();
            CurSelectItemModel = null;

            LoadWatchlistAction();
        }

        private void LoadWatchlistAction()
        {
            // This is a GET request scoped to the logged-in user from LoginManager, using the
            // watchlist template and category constants.
            FavoriteStockReqModel reqModel = new FavoriteStockReqModel();
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            reqModel.Template = ReqOrRespArgType.WATCHLIST_TEMPLATE.GetStringValue();
            reqModel.UserID = LoginManager.GetInstance().UserID;
            reqModel.Category = ReqOrRespArgType.WATCHLIST_CATEGORY_B.GetStringValue();
            reqModel.ReqMode = AbsReqModel.RequstMode.Get;

            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), Models.ParserMode.Json);
        }

        #endregion

        #region AddCustomWatchlist

        private Command _addCustomWatchlistCommand;
        public Command AddCustomWatchlistCommand
        {
            get
            {
                return _addCustomWatchlistCommand ?? (_addCustomWatchlistCommand = new Command(async () =>
                    await AddCustomWatchlistCommandExecute(), () => !IsBusyCreate));
            }
        }

        private async Task AddCustomWatchlistCommandExecute()
        {
            AddCustomWatchlistCommand.ChangeCanExecute();

            if (IsBusyCreate)
            {
                return;
            }

            // IsBusyCreate is cleared in the callback whether the add succeeds or fails.
            IsBusyCreate = true;
            IsRefreshing = true;
            IsCreateImageEnable = false;
            AddCustomWatchlistDataAction();
        }

        private void AddCustomWatchlistDataAction()
        {
            WatchlistAddCustomReqModel reqModel = new WatchlistAddCustomReqModel();
            reqModel.Language = ThemeUtils.GetCurrentLanguage();
            // The token is generated from an empty string.
            reqModel.Token = App.GetInstance().GenerateWebServicesToken("");
            reqModel.ReqMode = AbsReqModel.RequstMode.Post;
            // The title is taken from the popup entry as it is; no blank check is made here.
            reqModel.Title = AddWatchlistPopupEntryText;
            reqModel.Template = ReqOrRespArgType.WATCHLIST_TEMPLATE.GetStringValue();
            reqModel.UserID = LoginManager.GetInstance().UserID;

            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), Models.ParserMode.Json);
        }

        #endregion

        #region RenameCustomWatchlist

        private Command _renameCustomWatchlistCommand;
        public Command RenameCustomWatchlistCommand
        {
            get
            {
                return _renameCustomWatchlistCommand ?? (_renameCustomWatchlistCommand = new Command(async () =>
                    await RenameCustomWatchlistCommandExecute(), () => !IsBusyRename));
            }
        }

        private async Task RenameCustomWatchlistCommandExecute()
        {
            RenameCustomWatchlistCommand.ChangeCanExecute();

            if (IsBusyRename)
            {
                return;
            }

            IsBusyRename = true;
            IsRefreshing = true;
            IsCreateImageEnable = false;
            RenameCustomWatchlistDataAction();
        }

        private void RenameCustomWatchlistDataAction()
        {
            // A rename is sent as a one-item list of name and new title, wrapped with
            // IsReturnCodes "Y" in a PUT addressed by the template path parameter.
            System.Collections.Generic.List<FavoriteItemModel> favoriteStockRenameReqList = new System.Collections.Generic.List<FavoriteItemModel>();

            FavoriteItemModel itemReqModel = new FavoriteItemModel();
            itemReqModel.Name = RenameItemName;
            itemReqModel.Title = RenameItemTitle;

            favoriteStockRenameReqList.Add(itemReqModel);

            FavoriteReqDataModel reqDataModel = new FavoriteReqDataModel();
            reqDataModel.IsReturnCodes = "Y";
            reqDataModel.Datas = favoriteStockRenameReqList;

            FavoriteItemsStockManageReqModel reqModel = new FavoriteItemsStockManageReqModel();
            reqModel.PathParameter = ReqOrRespArgType.WATCHLIST_TEMPLATE.GetStringValue();
            reqModel.ReqDataModel = reqDataModel;
            reqModel.ReqMode = AbsReqModel.RequstMode.Put;

            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), Models.ParserMode.Json);
        }

        #endregion

        #region DeleteCustomWatchlist

        private Command _deleteCustomWatchlistCommand;
        public Command DeleteCustomWatchlistCommand
        {
            get
            {
                return _deleteCustomWatchlistCommand ?? (_deleteCustomWatchlistCommand = new Command(async () =>
                    await DeleteCustomWatchlistCommandExecute(), () => !IsBusyDelete));
            }
        }

        private async Task DeleteCustomWatchlistCommandExecute()
        {
            DeleteCustomWatchlistCommand.ChangeCanExecute();

            if (IsBusyDelete)
            {
                return;
            }

            IsBusyDelete = true;
            IsRefreshing = true;
            IsCreateImageEnable = false;
            DeleteCustomWatchlistDataAction();
        }

        private void DeleteCustomWatchlistDataAction()
        {
            // A DELETE request that identifies the list by name together with the template and
            // user ID.
            WatchlistDeleteCustomReqModel reqModel = new WatchlistDeleteCustomReqModel();
            reqModel.ReqMode = AbsReqModel.RequstMode.Delete;
            reqModel.WatchlistName = DeleteItemName;
            reqModel.Template = ReqOrRespArgType.WATCHLIST_TEMPLATE.GetStringValue();
            reqModel.UserID = LoginManager.GetInstance().UserID;

            ServicesDispatcher.GetInstance().SendRequest(reqModel, new OnRespCallback(RequsetCallBack), Models.ParserMode.Json);
        }

        #endregion

        /// <summary>
        /// One handler serves all four requests; each type test is independent, and a model
        /// matching none of them passes through the base call only.
        /// </summary>
        protected override void RequsetCallBack(AbsRespModel model)
        {
            base.RequsetCallBack(model);

            /**
             * LoadWatchlist
             */
            if (model is FavoriteStockRespModel)
            {
                FavoriteStockRespModel respModel = model as FavoriteStockRespModel;
                if (respModel != null && respModel.IsSuccess)
                {
                    // A failed, null or empty load skips the mapping, but the heights are still
                    // recomputed and the busy flags cleared below.
                    if (respModel.FavoriteStockList != null && respModel.FavoriteStockList.Count > 0)
                    {
                        foreach (WatchlistsModel item in respModel.FavoriteStockList)
                        {
                            WatchlistItemModel wvm = new WatchlistItemModel();
                            // Converts the category string into the enum that decides which
                            // collection receives the item.
                            WatchlistsCategory currCategory = StringEnums.GetEnum<WatchlistsCategory>(item.Category);
                            wvm.Category = currCategory;
                            wvm.Name = item.Name;
                            wvm.Title = item.Title;
                            wvm.FavoriteStockCodes = item.FavoriteStockCodes;
                            wvm.IsEnableDelete = Utility.IsBoolean(item.IsEnableDelete);
                            wvm.IsEnableEditTitle = Utility.IsBoolean(item.IsEnableEditTitle);

                            bool isSelect = false;
                            string curWatchlists = RuntimeData.GetInstance().GetCurWatchlists();
                            // With no saved selection, the server's default flag decides.
                            // Otherwise the saved value is read as "category+name", and both parts
                            // must match; for example, "C+W1" selects only the item whose category
                            // string is "C" and whose name is "W1".
                            if (string.IsNullOrWhiteSpace(curWatchlists))
                            {
                                isSelect = Utility.IsBoolean(item.IsDefault);
                            }
                            else
                            {
                                string[] splitCurWatchlists = curWatchlists.Split('+');
                                string category = splitCurWatchlists[0];
                                string name = splitCurWatchlists[1];

                                if (category.Equals(currCategory.GetStringValue()) && name.Equals(item.Name))
                                {
                                    isSelect = true;
                                }
                            }
                            wvm.IsSelect = isSelect;

                            // If several items qualify, each keeps IsSelect true, but
                            // CurSelectItemModel ends up as the last one in reply order.
                            if (isSelect)
                            {
                                CurSelectItemModel = wvm;
                            }

                            // Items whose category is neither case are not added to either list,
                            // though they can still become CurSelectItemModel.
                            switch (currCategory)
                            {
                                case WatchlistsCategory.CustomWatchlists:
                                    CustomWatchList.Add(wvm);
                                    break;
                                case WatchlistsCategory.PreDefineWatchlists:
                                    PreDefineWatchList.Add(wvm);
                                    break;
                            }

                        }
                    }
                }

                // Runs after all items have been added, so the heights match the final counts.
                CalculateListViewHeight();

                IsBusy = false;
                IsRefreshing = false;
                IsCreateImageEnable = true;
            }

            /**
             * AddCustomWatchlist
             */
            if (model is WatchlistAddCustomRespModel)
            {
                WatchlistAddCustomRespModel respModel = model as WatchlistAddCustomRespModel;
                if (respModel != null && respModel.IsSuccess)
                {
                    // On success the whole list is reloaded, and IsRefreshing stays on until the
                    // load reply arrives; on failure the flags are restored here.
                    LoadWatchlistInfoCommand.Execute(null);
                }
                else
                {
                    IsRefreshing = false;
                    IsCreateImageEnable = true;
                }

                // Cleared on both outcomes so another add can be attempted.
                IsBusyCreate = false;
            }

            /**
             * RenameCustomWatchlist
             */
            if (model is FavoriteItemsStockManageRespModel)
            {
                FavoriteItemsStockManageRespModel respModel = model as FavoriteItemsStockManageRespModel;
                if (respModel != null && respModel.IsSuccess)
                {
                    // A successful rename reloads everything, so the new title comes from the
                    // server rather than from a local edit.
                    LoadWatchlistInfoCommand.Execute(null);
                }
                else
                {
                    IsRefreshing = false;
                    IsCreateImageEnable = true;
                }

                IsBusyRename = false;

            }

            /**
             * DeleteCustomWatchlist
             */
            if (model is WatchlistDeleteCustomRespModel)
            {
                WatchlistDeleteCustomRespModel respModel = model as WatchlistDeleteCustomRespModel;
                if (respModel != null && respModel.IsSuccess)
                {
                    // A successful delete also reloads, and the deleted entry disappears because
                    // both lists are cleared and rebuilt.
                    LoadWatchlistInfoCommand.Execute(null);
                }
                else
                {
                    IsRefreshing = false;
                    IsCreateImageEnable = true;
                }

                IsBusyDelete = false;
            }
        }

        /// <summary>
        /// Each list's height is its row count times the row height plus the header; for example, 3
        /// rows of 44 with a 40 header give 3*44+40 = 172, and an empty list gives 40.
        /// </summary>
        public void CalculateListViewHeight()
        {
            CustomWatchListHeight = CustomWatchList.Count * mvRowHeight + mvListViewHeaderHeight;
            PreDefineListHeight = PreDefineWatchList.Count * mvRowHeight + mvListViewHeaderHeight;
        }
    }
}
