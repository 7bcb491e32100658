/*
 * Builds one list cell for a community trading post and reports which part of it the user tapped.
 * The constructor builds the whole view tree once: an avatar and name row, the comment text, an
 * instrument strip with price, change and a buy/sell copy button, and a like and comment bar.
 * Every shown value comes from a binding to a named property of the cell's BindingContext, so one
 * cell instance can show any item that exposes those names. One shared TapGestureRecognizer and
 * the button's Clicked event both lead to OnTappedEvent. OnTappedEvent uses the sending view to
 * pick an ArgumentInfo type string and raises ViewCellTapEvent.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using FFImageLoading.Work;
using FFImageLoading.Transformations;
using FFImageLoading.Forms;
using DraveRix.Theme;
using DraveRix.Models;
using DraveRix.Common;

namespace DraveRix.Controls
{
    //显示持仓的ViewCell
    public class CommunityTradingViewCell : ViewCell
    {
        //用户头像
        private XFCachedImage mvUserIcon;

        /// <summary>
        /// The tappable views are kept in fields because OnTappedEvent tells tap areas apart by
        /// comparing the sender with these exact instances.
        /// </summary>
        private Label mvNameLabel;
        //时间
        private Label mvDateTimeLabel;
        //二级账户名
        private Label mvSubNameLabel;
        //名字日期和账户StackLayout
        private StackLayout mvNameAndDateLayout;

        //评论内容
        private Label mvDescriptLabel;
        //点赞图片
        private XFImage mvDLikeImg;
        //点赞次数
        private Label mvDLikeCounts;
        //点赞布局
        private StackLayout mvDLikeLayout;
        //评论图片
        private XFImage mvCommentsImg;
        //评论次数
        private Label mvCommentsCounts;
        //评论布局
        private StackLayout mvCommentLayout;

        //买卖复制按钮
        private XFButton mvBSCopyBtn;

        /// <summary>
        /// Raised with the cell itself as sender and an AbsEventArgs&lt;ArgumentInfo&gt; whose
        /// ArgumentType names the tapped area: UserPortfoliosArgument, CommentsArgument,
        /// LikeArgument or InputOrderArgument.
        /// </summary>
        public event EventHandler ViewCellTapEvent;
        /// <summary>
        /// Every binding below resolves by property name against the item set as this cell's
        /// BindingContext. Renaming a model property therefore means changing the matching string
        /// here.
        /// </summary>
        public CommunityTradingViewCell(double pWidth)
        {
            // One theme size is used for both width and height, so the icon's box is square before
            // the circle transformation is applied.
            int lvIconSize = ThemeUtils.MenuIconSizeN;
            mvUserIcon = new XFCachedImage
            {
                WidthRequest = lvIconSize,
                HeightRequest = lvIconSize,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                //圆形图标
                Transformations = new List<ITransformation>
                                {
                                  new CircleTransformation()
                                },

            };
            // The avatar is loaded from the URL in the bound item's IconAvatar property.
            mvUserIcon.SetBinding(XFCachedImage.ImageSourceUrlProperty, "IconAvatar");

            mvNameLabel = new Label
            {
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
            };
            mvNameLabel.SetBinding(Label.TextProperty, "NickName");

            mvDateTimeLabel = new Label
            {
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSMicro()
            };
            mvDateTimeLabel.SetBinding(Label.TextProperty, "CommentCreateTime");

            mvSubNameLabel = new Label
            {
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSMicro(),
            };
            mvSubNameLabel.SetBinding(Label.TextProperty, "RawAccountName");

            // The fixed height of 36 holds the 5 top padding, the nickname line, the spacing of 3
            // and the date/account row. Larger theme fonts may be clipped, because the height does
            // not grow with the text.
            mvNameAndDateLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0, 5, 0, 0),
                Spacing = 3,
                HeightRequest = 36,
                Children =
                        {
                            mvNameLabel,
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Padding=new Thickness(0),
                                Spacing=5,
                                Children=
                                {
                                    mvDateTimeLabel,
                                    mvSubNameLabel
                                }
                            }

                        }
            };

            // The avatar sits at the left of the name/date column. The padding is 10 on the sides
            // and 2 on top and bottom.
            StackLayout lvUserLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 7,
                Padding = new Thickness(10, 2),
                Children =
                        {
                            mvUserIcon,
                            mvNameAndDateLayout
                        }
            };

            // Tail truncation cuts long comment text with an ellipsis and does not wrap it.
            mvDescriptLabel = new Label
            {
                FontSize = ThemeUtils.FontSizeSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(10, 3),
            };
            // CommentSummaryOrMsg supplies the body text shown under the user row.
            mvDescriptLabel.SetBinding(Label.TextProperty, "CommentSummaryOrMsg");

            //中间的股票代码
            double ldWidth = 40;
            // The two absolute rows split ldWidth 40 into 24 (0.6) for the instrument name and 16
            // (0.4) for its ID. Together they fill the strip's height of 40.
            Grid lvLeft = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = ldWidth,
                Padding = (Thickness)0,
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(ldWidth*0.6, GridUnitType.Absolute) },
                                new RowDefinition { Height = new GridLength(ldWidth*0.4, GridUnitType.Absolute) },
                            }
            };

            Label lvStockNameLabel = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.End,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The instrument name is bottom-aligned in the top row, so it sits just above the ID
            // line.
            lvStockNameLabel.SetBinding(Label.TextProperty, new Binding("RawInstrumentName"));

            Label lvStockNumLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro()
            };
            lvStockNumLabel.SetBinding(Label.TextProperty, new Binding("RawInstrumentID"));

            // Grid.Children.Add(view, column, row) places the name at column 0, row 0 and the ID
            // at column 0, row 1.
            lvLeft.Children.Add(lvStockNameLabel, 0, 0);
            lvLeft.Children.Add(lvStockNumLabel, 0, 1);


            // 右边  股票现价  涨跌值  涨跌百分比
            //现价
            Label mvSStockPriceLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeMedium()
            };
            // Text and color both come from the item. The TextColor set in the initializer applies
            // only until the RiseFallColor binding supplies a value.
            mvSStockPriceLabel.SetBinding(Label.TextProperty, new Binding("StockPriceValue"));
            // RiseFallColor is shared by the price, change and percent labels, so all three always
            // switch color together.
            mvSStockPriceLabel.SetBinding(Label.TextColorProperty, new Binding("RiseFallColor"));
            //涨跌值
            Label mvBStockPriceLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall()
            };
            // ChangeValue is the absolute change. It goes in the top row of lvRight, and the
            // percentage goes below it.
            mvBStockPriceLabel.SetBinding(Label.TextProperty, new Binding("ChangeValue"));
            mvBStockPriceLabel.SetBinding(Label.TextColorProperty, new Binding("RiseFallColor"));
            //涨跌百分比
            Label mvPValueAndPctLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall()
            };
            mvPValueAndPctLabel.SetBinding(Label.TextProperty, new Binding("ChangePctValue"));
            mvPValueAndPctLabel.SetBinding(Label.TextColorProperty, new Binding("RiseFallColor"));


            // No row definitions are declared. The two rows come from adding children at rows 0
            // and 1, and they share the height of 40 with a spacing of 1.
            Grid lvRight = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = ldWidth,
                Padding = (Thickness)0,
                ColumnSpacing = 0,
                RowSpacing = 1
            };

            lvRight.Children.Add(mvBStockPriceLabel, 0, 0);
            lvRight.Children.Add(mvPValueAndPctLabel, 0, 1);

            // The height is ldWidth * 0.6 = 24. The button's text, text color, image and drawable
            // selector all come from the item, so its look changes per row without any code here.
            mvBSCopyBtn = new XFButton
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = ldWidth * 0.6,
                FontSize = ThemeUtils.FontSizeSSmall()
            };
            mvBSCopyBtn.SetBinding(Button.TextColorProperty, new Binding("BSCopyBtnTextColor"));
            mvBSCopyBtn.SetBinding(XFButton.ImageFileProperty, new Binding("BSCopyBtnImageFile"));
            mvBSCopyBtn.SetBinding(XFButton.DrawableSelectorProperty, new Binding("BSCopyBtnDrawableSelector"));
            mvBSCopyBtn.SetBinding(Button.TextProperty, new Binding("BSCopyBtnText"));

            // The star widths 0.4/0.2/0.2/0.2 are relative shares. With a 300-wide cell, for
            // example, the margin of 10 per side and padding of 5 per side leave 270, which splits
            // into 108, 54, 54 and 54.
            Grid lvCenter = new Grid
            {
                HeightRequest=ldWidth,
                BackgroundColor = Color.FromHex("#F4F9FB"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin=new Thickness(10,0),
                Padding=new Thickness(5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) }
                    },
            };
            // Column order: instrument name/ID (0), current price (1), change and percent (2),
            // copy button (3).
            lvCenter.Children.Add(lvLeft, 0, 0);
            lvCenter.Children.Add(mvSStockPriceLabel, 1, 0);
            lvCenter.Children.Add(lvRight, 2, 0);
            lvCenter.Children.Add(mvBSCopyBtn, 3, 0);


            //点赞布局

            double ldBasicHeight = 32;

            // The like/comment bar has no column definitions. Its two columns come from adding
            // children at columns 0 and 1, and it keeps the same 32 height as its contents.
            Grid lvBasicGrid = new Grid
            {
                HeightRequest=ldBasicHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 0,
            };

            // The image is as tall as the bar (32). AspectFit scales it to fit that height without
            // cropping.
            mvDLikeImg = new XFImage
            {
                IsClickable = true,
                HeightRequest = ldBasicHeight,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
            };
            mvDLikeImg.SetBinding(Image.SourceProperty, "LikeImageSource");
            // LikeEnable hides the like image and its count together. Both bind to the same
            // property, so one is never shown without the other.
            mvDLikeImg.SetBinding(View.IsVisibleProperty, "LikeEnable");

            //点赞次数
            mvDLikeCounts = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("second_important_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
                VerticalTextAlignment = TextAlignment.Center,
            };
            // The text color is bound as well, so the theme color in the initializer is only the
            // fallback until LikeCountTextColor resolves.
            mvDLikeCounts.SetBinding(Label.TextProperty, "DlikeCounts");
            mvDLikeCounts.SetBinding(Label.TextColorProperty, "LikeCountTextColor");
            mvDLikeCounts.SetBinding(View.IsVisibleProperty, "LikeEnable");

            mvCommentsImg = new XFImage
            {
                IsClickable = true,
                HeightRequest = ldBasicHeight,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            mvCommentsImg.SetBinding(Image.SourceProperty, "CommentsImageSource");
            // CommentEnable hides the comment image and its count together.
            mvCommentsImg.SetBinding(View.IsVisibleProperty, "CommentEnable");
            //评论文字
            mvCommentsCounts = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("second_important_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
                VerticalTextAlignment = TextAlignment.Center,
            };
            // CommentsCount is shown beside the comment icon, separated from it by the inner
            // layout's spacing of 3.
            mvCommentsCounts.SetBinding(Label.TextProperty, "CommentsCount");
            mvCommentsCounts.SetBinding(View.IsVisibleProperty, "CommentEnable");

            //点赞布局
            mvDLikeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = ldBasicHeight,
                Padding = new Thickness(0),
                Spacing = 0,
                Children =
                    {
                        new StackLayout
                        {
                            // The inner layout uses CenterAndExpand, so the icon and count stay
                            // grouped and centered within the outer layout, which fills its
                            // column.
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.Start,
                            HeightRequest = ldBasicHeight,
                            Padding = new Thickness(0),
                            Spacing = 3,
                            Children =
                            {
                                mvDLikeImg,
                                mvDLikeCounts
                            }
                        }
                    }
            };

            //评论布局
            mvCommentLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = ldBasicHeight,
                Padding = new Thickness(0),
                Spacing = 0,
                Children =
                    {
                        new StackLayout
                        {
                            // This mirrors the like group: the comment icon and count are centered
                            // as a unit within their column.
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.Start,
                            HeightRequest=ldBasicHeight,
                            Padding = new Thickness(0),
                            Spacing = 3,
                            Children =
                            {
                                mvCommentsImg,
                                mvCommentsCounts
                            }
                        }
                    }
            };
            // Like goes in column 0 and comment in column 1, which splits the bar width between
            // them.
            lvBasicGrid.Children.Add(mvDLikeLayout, 0, 0);
            lvBasicGrid.Children.Add(mvCommentLayout, 1, 0);




            // Children stack top to bottom in this order. The final BoxView is 10 high and uses
            // the page background color, so it appears as a gap between consecutive cells.
            StackLayout lvBodyLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 2),
                Spacing = 0,
                Children =
                        {
                            lvUserLayout,
                            mvDescriptLabel,
                            lvCenter,
                            lvBasicGrid,
                            new BoxView
                            {
                                BackgroundColor=ThemeUtils.GetColorByRscId("page_background_color"),
                                HeightRequest=10,
                                WidthRequest=App.AppAreaWidth
                            }
                        }
            };
            // View must be assigned here, before the recognizer is added to it at the end of the
            // constructor. Otherwise that call would act on a null View.
            View = lvBodyLayout;

            //手势点击
            var mvRecognizer = new TapGestureRecognizer();
            // The one recognizer is shared by all the views below. Its Tapped sender is the view
            // it is attached to, which is what lets OnTappedEvent tell the areas apart.
            mvRecognizer.Tapped += OnTappedEvent;

            // Avatar, nickname, date, account name and their column all map to
            // UserPortfoliosArgument in OnTappedEvent.
            mvUserIcon.GestureRecognizers.Add(mvRecognizer);

            mvNameLabel.GestureRecognizers.Add(mvRecognizer);

            mvDateTimeLabel.GestureRecognizers.Add(mvRecognizer);

            mvSubNameLabel.GestureRecognizers.Add(mvRecognizer);

            mvNameAndDateLayout.GestureRecognizers.Add(mvRecognizer);
            // A tap on the description maps to CommentsArgument.
            mvDescriptLabel.GestureRecognizers.Add(mvRecognizer);


            // The button reports through Clicked rather than the recognizer, but it uses the same
            // handler, so the button is the sender there.
            mvBSCopyBtn.Clicked += OnTappedEvent;

            // The like image, count and layout each get the recognizer, so tapping anywhere in the
            // like group reports LikeArgument.
            mvDLikeImg.GestureRecognizers.Add(mvRecognizer);
            mvDLikeCounts.GestureRecognizers.Add(mvRecognizer);
            mvDLikeLayout.GestureRecognizers.Add(mvRecognizer);

            // The comment image, count and layout likewise report CommentsArgument.
            mvCommentsImg.GestureRecognizers.Add(mvRecognizer);
            mvCommentsCounts.GestureRecognizers.Add(mvRecognizer);
            mvCommentLayout.GestureRecognizers.Add(mvRecognizer);

            // The root View also carries the recognizer. A tap with View as sender is reported as
            // CommentsArgument.
            View.GestureRecognizers.Add(mvRecognizer);

        }


        /// <summary>
        /// Maps the sender to one ArgumentType. The four sender groups do not overlap, so at most
        /// one assignment runs. A sender outside all groups leaves ArgumentType at ArgumentInfo's
        /// initial value, and then the emptiness check decides whether anything is raised.
        /// </summary>
        void OnTappedEvent(object sender, EventArgs e)
        {
            // With no subscribers the handler returns at once and builds no ArgumentInfo.
            if (ViewCellTapEvent != null)
            {
                ArgumentInfo lvArgumentInfo = new ArgumentInfo();
                // The user area means the avatar, nickname, date, sub-account name and the column
                // holding them.
                if (sender == mvUserIcon
                    || sender == mvNameAndDateLayout
                    || sender == mvNameLabel
                    || sender == mvDateTimeLabel
                    || sender == mvSubNameLabel)
                {
                    lvArgumentInfo.ArgumentType = "UserPortfoliosArgument";
                }

                // The description, the comment group and the cell root all open the comments
                // target.
                if (sender == mvDescriptLabel
                    || sender == mvCommentsImg
                    || sender == mvCommentsCounts
                    || sender == mvCommentLayout
                    || sender == View)
                {
                    lvArgumentInfo.ArgumentType = "CommentsArgument";
                }

                // Any of the three like views selects LikeArgument.
                if (sender == mvDLikeImg
                    || sender == mvDLikeLayout
                    || sender == mvDLikeCounts)
                {
                    lvArgumentInfo.ArgumentType = "LikeArgument";
                }
                // Only the copy button produces InputOrderArgument.
                if (sender == mvBSCopyBtn)
                {
                    lvArgumentInfo.ArgumentType = "InputOrderArgument";
                }

                // The event is raised only when one of the groups above set a non-empty
                // ArgumentType.
                if (!String.IsNullOrEmpty(lvArgumentInfo.ArgumentType))
                {
                    // The cell, not the tapped view, is passed as sender. Subscribers learn which
                    // area was tapped only from ArgumentType.
                    this.ViewCellTapEvent(this, new AbsEventArgs<ArgumentInfo>(lvArgumentInfo));
                }
            }
        }
    }
}
