namespace QCloud.CosApi.Common
{
    /// <summary>
    /// 请求的方式，Request.SendRequest 用它选择 GET 或 POST
    /// </summary>
    public enum HttpMethod
    {
        Get,
        Post
    }
}
