namespace MultiLanguge
{
    /// <summary>
    /// 切换语言后重新设置界面文本
    /// </summary>
    public interface IChangeLanguge
    {
        void ResetLanguge();
    }
}
