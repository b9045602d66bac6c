namespace Tiger.Global
{
    /// <summary>
    /// 全局配置
    /// </summary>
    public class ConfigManager
    {
        public static ConfigManager Instance { get; } = new ConfigManager();

        /// <summary>
        /// 云加密狗服务地址；这里没有加密狗服务，指向本机
        /// </summary>
        public string YunDogAddress { get; set; } = "http://localhost/TigerLockService";
    }
}
