using System.Resources;

namespace Tiger.Utility
{
    /// <summary>
    /// 提示文字：按名称读取文字表 ResourcerHelper.resx；表中没有的名称返回 null
    /// </summary>
    public static class ResourcerHelper
    {
        static readonly ResourceManager Texts = new ResourceManager("Tiger.Utility.ResourcerHelper", typeof(ResourcerHelper).Assembly);

        public static string GetString(string name)
        {
            return Texts.GetString(name);
        }
    }
}
