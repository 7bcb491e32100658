/*
 * Builds a page that shows a pull-to-refresh list of competitions under a themed header row, bound
 * to a CompetitionViewModel that CreateComponents creates. The list loads through the view model's
 * LoadCompetitionCommand. That command runs on first appearance when the list is empty, on
 * pull-to-refresh, from the empty or error prompt's button, on a true notification and after a
 * language change. Tapping a cell stores the tapped item as CurCompetitionItem and opens one of
 * two pages, chosen by the argument the cell raised. Later join messages update the list entries
 * that share that item's ID. Every handler except OnAppearing uses mvViewModel without a null
 * check, so CreateComponents must run first.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Competition;
using DraveRix.Controls;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Interface;
using DraveRix.Enums;
using Rg.Plugins.Popup.Extensions;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;

namespace DraveRix.Pages.Competition
{
    public class CompetitionPage : AbsPage
    {
        /// <summary>
        /// Created in CreateComponents and also set as BindingContext, so every binding on this
        /// page resolves against this instance.
        /// </summary>
        CompetitionViewModel mvViewModel;
        /// <summary>
        /// Kept as a field so that a change of account category can repaint its background without
        /// rebuilding the page.
        /// </summary>
        private StackLayout mvHeaderLayout;
        /// <summary>
        /// Kept as a field so that a language change can reset its text.
        /// </summary>
        private Label headerTitleView;

        public CompetitionPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            // The page builds its own header row in CreateComponents, so the base header stays
            // hidden.
            HeaderVisible = false;
        }

        public CompetitionPage()
        {
            HeaderVisible = false;
        }

        public override void CreateComponents()
        {
            AddLoginListener();
            // 初始化ViewModel
            mvViewModel = new CompetitionViewModel();
            mvViewModel.CurrentPage = this;
            BindingContext = mvViewModel;
            // Mirrors the view model's IsBusy on the page; OnAppearing reads the same flag to
            // avoid starting a second load.
            this.SetBinding(IsBusyProperty, "IsBusy");

            headerTitleView = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("TitleMyCompetition"),
                FontSize = ThemeUtils.FontSizeMedium(),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color")
            };

            mvHeaderLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = ThemeUtils.PageHeaderHeight,
                Padding = new Thickness(Device.OnPlatform(iOS: 3, Android: 2, WinPhone: 2)),
                Spacing = 0,
                Children = { headerTitleView }
            };

            // 创建竞赛列表视图
            EmptyPromptLayout competitionListLayout = new EmptyPromptLayout();
            // Each row gets its own cell that raises a tap event; the handler finds the tapped
            // item through the cell's BindingContext rather than through the ListView's selection.
            competitionListLayout.DataListView.ItemTemplate = new DataTemplate(() =>
            {
                CompetitionViewCell competitionViewCell = new CompetitionViewCell();
                competitionViewCell.CompetitionCellTapEvent += OnTappedCompetitionCellEvent;
                return competitionViewCell;
            });

            // 列表数据源
            competitionListLayout.DataListView.SetBinding(ListView.ItemsSourceProperty, "CompetitionItems");
            // 关联刷新属性
            competitionListLayout.DataListView.SetBinding<CompetitionViewModel>(ListView.IsRefreshingProperty,
                vm => vm.IsRefreshing, BindingMode.TwoWay);
            // 关联刷新命令
            competitionListLayout.DataListView.SetBinding<CompetitionViewModel>(ListView.RefreshCommandProperty,
                vm => vm.LoadCompetitionCommand, BindingMode.Default);

            // These bindings let the view model switch the list between its data, an empty notice
            // and an error notice, and set the texts of that notice.
            competitionListLayout.SetBinding<CompetitionViewModel>(EmptyPromptLayout.IsVisibleEmptyProperty,
                vm => vm.IsEmpty, BindingMode.TwoWay);
            competitionListLayout.SetBinding<CompetitionViewModel>(EmptyPromptLayout.IsErrorViewProperty,
                vm => vm.IsError, BindingMode.TwoWay);
            competitionListLayout.SetBinding<CompetitionViewModel>(EmptyPromptLayout.NoticeTextProperty,
                vm => vm.EmptyNoticeText, BindingMode.TwoWay);
            competitionListLayout.SetBinding<CompetitionViewModel>(EmptyPromptLayout.ButtonTextProperty,
                vm => vm.EmptyButtonText, BindingMode.TwoWay);
            // 关联按钮事件
            competitionListLayout.ButtonTapEvent += OnTappedEmptyView;

            StackLayout contentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                Padding = 0,
                Children = { mvHeaderLayout, competitionListLayout }
            };
            Content = contentLayout;
        }

        // 空页面按钮
        private void OnTappedEmptyView(object sender, EventArgs e)
        {
            // Hides the prompt before reloading; the reload runs whether the prompt showed an
            // empty list or an error.
            mvViewModel.IsEmpty = false;
            var args = ((AbsEventArgs<ArgumentInfo>)e).Value;
            var isError = (bool)args.ArgumentValue;
            mvViewModel.LoadCompetitionCommand.Execute(null);
        }

        public override void OnNotifiabled(INotifyMessage<bool> pMessage)
        {
            base.OnNotifiabled(pMessage);
            // Only a message whose value is true triggers a reload.
            if (pMessage.GetMessageObject())
            {
                mvViewModel.LoadCompetitionCommand.Execute(null);
            }
        }


        protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
        {
            base.RefreshByMessenger(pObj, pMessageModel);

            switch (pMessageModel.MessageType)
            {
                case RefreshMessageType.CHANGE_LANGUAGE:
                    // Re-reads the title for the new language and reloads the list so that item
                    // texts follow.
                    headerTitleView.Text = ThemeUtils.GetLabel("TitleMyCompetition");
                    mvViewModel.LoadCompetitionCommand.Execute(null);
                    break;
                case RefreshMessageType.JOIN_COMPETITION:
                    // The join message is taken to be about the competition last tapped; its entry
                    // in the list is updated (a reload after a login replaces the tapped entry). If
                    // nothing has been tapped yet, the message is ignored.
                    if (mvViewModel.CurCompetitionItem != null)
                        foreach (var lvItem in mvViewModel.CompetitionItems.Where(c => c.CompetitionID == mvViewModel.CurCompetitionItem.CompetitionID))
                            lvItem.IsParticipate = pMessageModel.IsParticipate;
                    break;
                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    // Re-reads the header colour, which depends on the current account category.
                    mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
                    break;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Skips loading while a load is running or when items are already present. For
            // example, returning from a detail page with 5 items keeps the list as it is.
            if (mvViewModel == null || mvViewModel.IsBusy || mvViewModel.CompetitionItems.Count > 0)
            {
                return;
            }
            mvViewModel.LoadCompetitionCommand.Execute(null);
        }

        async void OnTappedCompetitionCellEvent(object sender, EventArgs e)
        {
            if (sender is CompetitionViewCell)
            {
                CompetitionViewCell competitionViewCell = sender as CompetitionViewCell;
                if (competitionViewCell.BindingContext is CompetitionItemModel)
                {
                    mvViewModel.CurCompetitionItem = competitionViewCell.BindingContext as CompetitionItemModel;

                    // The argument raised by the cell picks the target page. Both pages receive
                    // the ID, participation state and poster state, and only the ladder page also
                    // gets Order. If neither string matches, no page opens, but CurCompetitionItem
                    // has still been replaced.
                    string argument = ((AbsEventArgs<ArgumentInfo>)e).Value.ArgumentType;
                    ArgumentInfo info = new ArgumentInfo();
                    info.ArgumentType = mvViewModel.CurCompetitionItem.CompetitionID;
                    info.ArgumentValue2 = mvViewModel.CurCompetitionItem.IsParticipate;
                    info.ArgumentValue3 = mvViewModel.CurCompetitionItem.PosterState;
                    if ("LadderArgument".Equals(argument))
                    {
                        info.ArgumentValue = mvViewModel.CurCompetitionItem.Order;
                        await OnPageStart("200002", info, PushMode);
                    }

                    if ("LadderDetailsArgument".Equals(argument))
                    {
                        await OnPageStart("200003", info, PushMode);
                    }
                }
            }
        }
    }
}
