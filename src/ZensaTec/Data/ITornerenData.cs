namespace ZensaTec.Data
{
    /// <summary>
    /// 数据对象的标记接口
    /// </summary>
    public interface ITornerenData
    {
    }
}
