/*
 * Package file that can name a resource to load in place of its file name.
 */
using Newtonsoft.Json;

namespace Tiger.MiddleWare.Models
{
    internal class SoftPackageFile: PublishedFile
    {
        /// <summary>
        /// 资源名称
        /// </summary>
        [JsonProperty("resourceName")]
        public string ResourceName { get; set; }
    }
}
