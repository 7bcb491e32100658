/*
 * Shows the signed-in user's broker list in a pull-to-refresh list, and opens a follow-up page
 * when a broker row is tapped. CreateComponents builds a BrokersBLViewModel and makes it the
 * binding context, so list items, the refresh spinner and the empty or error prompt all follow its
 * properties. LoadBrokerCommand is the one reload path: it runs on first build, on
 * pull-to-refresh, on the empty-view button and on a true notification. The tap handler picks its
 * target page from the row's AccountStateEnum.
 */
using System;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Services;
using Xamarin.Forms;
using DraveRix.Runtime;

namespace DraveRix.Pages.Services
{
    public class BrokersBLPage : AbsPage
    {

        /// <summary>
        /// Null until CreateComponents runs, and every handler below dereferences it, so they rely
        /// on CreateComponents having run first.
        /// </summary>
        private BrokersBLViewModel mvViewModel;

        public BrokersBLPage()
        {

        }
        /// <summary>
        /// Only this constructor calls AddLoginListener; a page built with the parameterless one
        /// skips it.
        /// </summary>
        public BrokersBLPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            // 订阅账号变化，需要重新刷新页面
            AddLoginListener();
        }

        public override void CreateComponents()
        {
            mvViewModel = new BrokersBLViewModel();
            mvViewModel.CurrentPage = this;
            // BindingContext is set before any binding below, since their paths resolve against
            // it; the page's IsBusy then mirrors the view model's.
            BindingContext = mvViewModel;
            SetBinding(IsBusyProperty, new Binding(nameof(mvViewModel.IsBusy)));

            // RecycleElement reuses cells across rows, so a BrokerBLViewCell has to take its
            // per-row content from its binding context, while width and row height are fixed when
            // it is built.
            var lvBrokersLayout = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement);
            lvBrokersLayout.DataListView.ItemTemplate = new DataTemplate(() =>
            {
                return new BrokerBLViewCell(
                    PageContentWidth,
                    ThemeUtils.ListRowHeightLLN());
            });
            lvBrokersLayout.DataListView.SeparatorColor = ThemeUtils.SeparatorColor();

            lvBrokersLayout.DataListView.ItemTapped += ListItemTapped;
            lvBrokersLayout.DataListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(mvViewModel.BrokerList));

            // TwoWay lets a pull gesture push IsRefreshing into IsBusy, and the view model
            // clearing IsBusy hides the spinner.
            lvBrokersLayout.DataListView.SetBinding<BrokersBLViewModel>(
                            ListView.IsRefreshingProperty,
                            vm => vm.IsBusy,
                            BindingMode.TwoWay);

            lvBrokersLayout.DataListView.SetBinding<BrokersBLViewModel>(
                                        ListView.RefreshCommandProperty,
                                        vm => vm.LoadBrokerCommand);
            // The empty prompt's visibility, error mode, notice and button text all come from the
            // view model.
            lvBrokersLayout.SetBinding<BrokersBLViewModel>(
                                        EmptyPromptLayout.IsVisibleEmptyProperty,
                                        vm => vm.IsEmpty, BindingMode.TwoWay);
            lvBrokersLayout.SetBinding<BrokersBLViewModel>(
                            EmptyPromptLayout.IsErrorViewProperty,
                            vm => vm.IsError, BindingMode.TwoWay);
            lvBrokersLayout.SetBinding<BrokersBLViewModel>(
                            EmptyPromptLayout.NoticeTextProperty,
                            vm => vm.EmptyNoticeText, BindingMode.TwoWay);
            lvBrokersLayout.SetBinding<BrokersBLViewModel>(
                            EmptyPromptLayout.ButtonTextProperty,
                            vm => vm.EmptyButtonText, BindingMode.TwoWay);

            lvBrokersLayout.ButtonTapEvent += OnTappedEmptyView;

            AddContentView(lvBrokersLayout);

            if (mvViewModel != null || !mvViewModel.IsBusy)
            {
                // The first load runs once the bindings exist, so the spinner and empty prompt
                // reflect it.
                mvViewModel.LoadBrokerCommand.Execute(null);
            }
        }

        /// <summary>
        /// Hides the empty prompt before reloading. The cast expects
        /// AbsEventArgs&lt;ArgumentInfo&gt; holding a bool; other event args throw
        /// InvalidCastException.
        /// </summary>
        void OnTappedEmptyView(object sender, EventArgs e)
        {
            mvViewModel.IsEmpty = false;
            var btnLogin = (bool)((AbsEventArgs<ArgumentInfo>)e).Value.ArgumentValue;
            mvViewModel.LoadBrokerCommand.Execute(null);
        }

        /// <summary>
        /// The base handler runs first, then a reload happens only when the message carries true;
        /// false leaves the list as it is.
        /// </summary>
        public override void OnNotifiabled(Interface.INotifyMessage<bool> pMessage)
        {
            base.OnNotifiabled(pMessage);
            if (pMessage.GetMessageObject())
            {
                mvViewModel.LoadBrokerCommand.Execute(null);
            }
        }

        /// <summary>
        /// async void, so an exception thrown by OnPageStart is not returned to the caller.
        /// Non-BrokerItem items are ignored.
        /// </summary>
        async void ListItemTapped(object sender, ItemTappedEventArgs e)
        {
            // 券商列表页上跳转到交易账户申请页
            var itemModel = e.Item;
            if (itemModel is BrokerItem)
            {
                var lvItemModel = itemModel as BrokerItem;
                switch (lvItemModel.AccountStateEnum)
                {
                    // The target page depends on LoginManager's email-verified flag, and a fresh
                    // empty ArgumentInfo is passed.
                    case AccountOpenStateEnum.AccountOpen:
                        if (LoginManager.GetInstance().IsEmailVerified)
                        {
                            // 已经邮箱验证过
                            await OnPageStart("100021", new ArgumentInfo(), PushMode);
                        }
                        else
                        {
                            // 没有邮箱验证过
                            await OnPageStart("100020", new ArgumentInfo(), PushMode);
                        }
                        break;
                    // Unlike the branch above, this passes the tapped BrokerItem to the next page
                    // inside ArgumentInfo.
                    case AccountOpenStateEnum.ServiceCenter:
                        {
                            await OnPageStart("100024",
                                new ArgumentInfo(lvItemModel), PushMode);
                        }
                        break;
                    // Any other account state ignores the tap.
                    default:
                        break;
                }

            }
        }
    }
}
