namespace BaiduTranslation
{
    /// <summary>
    /// 语言类型
    /// </summary>
    public enum LanguageType
    {
        /// <summary>
        /// 检测
        /// </summary>
        auto,
        /// <summary>
        /// 英
        /// </summary>
        en,
        /// <summary>
        /// 汉
        /// </summary>
        zh,
       /// <summary>
       /// 日
       /// </summary>
        jp
    }
}
