namespace DraveRix.Droid.Theme
{
    /// <summary>
    /// 主题资源
    /// </summary>
    public class ThemeResuouceInfo
    {
        /// <summary>
        /// 资源类型
        /// </summary>
        /// <value>The type.</value>
        public int Type { get; set; }
        /// <summary>
        /// 资源id
        /// </summary>
        /// <value>The resource I d.</value>
        public string ResourceID { get; set; }
        /// <summary>
        /// 资源价值
        /// </summary>
        /// <value>The resource value.</value>
        public string ResourceValue { get; set; }
    }
}
