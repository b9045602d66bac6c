/*
 * Holds one downloadable file's settings: its key, path, file name, password, memo and whether
 * updates are allowed.
 */
namespace Tiger.App.Service.Models
{
    public class DownFile
    {
        public bool allow_updates { get; set; }
        public string key { get; set; }
        public string path { get; set; }
        public string filename { get; set; }
        public string password { get; set; }
        public string memo { get; set; }
    }
}
