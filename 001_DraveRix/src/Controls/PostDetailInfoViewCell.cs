/*
 * Builds a list cell that shows one post's detail info in three stacked parts. At the top is a
 * header with a round avatar beside the poster's name and posting time, in the middle a summary
 * text, and at the bottom a row with the comment count on the left and the like count on the
 * right. The constructor creates every control, nests them in stack layouts and assigns the
 * outermost one to View. The controls that carry per-post values are kept in fields, and the
 * constructor leaves their text and image source empty.
 */
using Xamarin.Forms;
using DraveRix.Theme;
using FFImageLoading.Forms;
using System.Collections.Generic;
using FFImageLoading.Transformations;

namespace DraveRix.Controls
{
    #region 文章详情的信息段落的类型
    /// <summary>
    /// Deriving from ViewCell lets this layout be used as a row of a ListView or TableView.
    /// </summary>
    public class PostDetailInfoViewCell : ViewCell
    {
        #region 控件元素
        /// <summary>
        /// Shown at the fixed menu icon size and cropped to a circle by the CircleTransformation
        /// set in the constructor.
        /// </summary>
        private XFCachedImage userIconCachedImage;  //用户头像
        private Label userNameLabel;                //用户姓名
        /// <summary>
        /// Requested at 15 units tall, below the name inside a 36-unit-high column.
        /// </summary>
        private Label createTimeLabel;              //文章发布时间

        /// <summary>
        /// Holds only the number; the caption before it is a separate label built in the
        /// constructor from the "LabelPostingLike" resource.
        /// </summary>
        private Label likeCountLabel;               //喜爱
        /// <summary>
        /// Holds only the number; its caption comes from the "LabelPostingComment" resource in a
        /// separate label.
        /// </summary>
        private Label commentCountLabel;            //评论

        /// <summary>
        /// Requested at 50 units tall and at the app area width less 20, inset by a 10-unit margin
        /// on each side.
        /// </summary>
        private XFLabel summaryLabel;               //摘要内容
        #endregion

        #region 构造
        /// <summary>
        /// Every size that depends on App.AppAreaWidth is computed here once, so a cell keeps the
        /// widths it was built with.
        /// </summary>
        public PostDetailInfoViewCell()
        {
            // 初始化控件元素
            #region 初始化[文章发布人]所属信息相关控件
            // 1.用户头像
            userIconCachedImage = new XFCachedImage
            {
                // 头像的位置
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                // 控件的大小
                WidthRequest = ThemeUtils.MenuIconSizeN,
                HeightRequest = ThemeUtils.MenuIconSizeN,
                // 等比例缩放，完整显示位图（可能留白）
                Aspect = Aspect.AspectFit,
                // 转换为圆形
                Transformations =
                        new List<FFImageLoading.Work.ITransformation> { new CircleTransformation() }
            };

            // 2.用户姓名标签
            userNameLabel = new Label
            {
                TextColor = ThemeUtils.GetColorByRscId("third_important_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // 3.发布时间标签
            createTimeLabel = new Label
            {
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 15,
                FontSize = ThemeUtils.FontSizeMicro()
            };
            // 4.发布人信息布局容器，采用垂直布局
            StackLayout userNameTimeStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 2,
                HeightRequest = 36,
                Children = { userNameLabel, createTimeLabel }
            };

            // 5.发布人的信息展示布局，给布局容器设置边距
            StackLayout userInfoStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Padding = new Thickness(0, 2),
                Margin = new Thickness(10, 5),
                HeightRequest = 36,
                Children = { userIconCachedImage, userNameTimeStackLayout }
            };
            #endregion

            #region 初始化[文章摘要、评论、喜爱]
            // 1.文章摘要信息
            summaryLabel = new XFLabel
            {
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = App.AppAreaWidth - 2 * 10,
                Margin = new Thickness(10, 0),
                HeightRequest = 50
            };

            // 2.文章评论量
            var commentLabel = new Label
            {
                Text = ThemeUtils.GetLabel("LabelPostingComment"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Xamarin.Forms.Color.Gray,
                FontSize = ThemeUtils.FontSizeSSmall()
            };
            // Starts with no text, unlike commentLabel, whose caption is filled from
            // ThemeUtils.GetLabel at construction.
            commentCountLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Xamarin.Forms.Color.Gray,
                FontSize = ThemeUtils.FontSizeSSmall()
            };
            // Each count group asks for half of the summary width; with an AppAreaWidth of 360
            // that is (360 - 20) / 2 = 170, so the two halves together match the 340-unit summary.
            StackLayout commentCountStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = (App.AppAreaWidth - 2 * 10) / 2,
                Spacing = 3,
                Children = { commentLabel, commentCountLabel }
            };

            // 4.文章喜爱量
            var likeLabel = new Label
            {
                Text = ThemeUtils.GetLabel("LabelPostingLike"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Xamarin.Forms.Color.Gray,
                FontSize = ThemeUtils.FontSizeSSmall()
            };
            // likeLabel uses EndAndExpand, which takes the free space and pushes the caption and
            // this number toward the right end of their half.
            likeCountLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Xamarin.Forms.Color.Gray,
                FontSize = ThemeUtils.FontSizeSSmall()
            };

            // Built like the comment group, but its children align to the end, so the like count
            // sits opposite the comment count.
            StackLayout likeCountStackLayout = new StackLayout
            {
                Spacing = 3,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = (App.AppAreaWidth - 2 * 10) / 2,
                Children = { likeLabel, likeCountLabel }
            };

            // Spacing 0 keeps the two halves directly adjacent, and the 20-unit margin indents the
            // row further than the header and the summary.
            StackLayout commentAndLikeCountStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(20, 0),
                HeightRequest = 30,
                Children = { commentCountStackLayout, likeCountStackLayout }
            };

            #endregion

            // Children stack in the order header, summary, counts. Spacing 0 means the gaps
            // between them come only from each child's own margin and padding.
            var innerTableStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 5, 15, 10),
                Spacing = 0,
                Children = { userInfoStackLayout, summaryLabel, commentAndLikeCountStackLayout }
            };
            // The requested heights add up to 36 + 2 * 5 for the header, 50 for the summary, 30
            // for the counts and 5 + 10 of padding, giving 141 units.
            View = innerTableStackLayout;
        }
        #endregion
    }
    #endregion
}
