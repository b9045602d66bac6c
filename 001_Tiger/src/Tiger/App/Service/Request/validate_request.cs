/*
 * Builds a lowercase hex MD5 digest of uid, the inherited serial_no and ctm, placed between two
 * salt literals. Execute returns this raw string, not a JSON result.
 */
using System.Linq;
using System.Text;
using System.Data;

namespace Tiger.App.Service.Request
{
    public class validate_request : base_request, Tiger.App.Service.InterFace.IRequest
    {
        public string uid { get; set; }
        public string ctm { get; set; }

        public string Execute()
        {
            return SecurityString();
        }

        private string SecurityString()
        {
            // The parts are joined with no separator, and a null part becomes an empty string.
            string s = $"{"YOUR_SALT"}{this.uid}{this.serial_no}{this.ctm}{"YOUR_SALT"}";
            var md5 = System.Security.Cryptography.MD5.Create();
            byte[] result = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                // The x2 format writes each byte as two lowercase hex digits, so the 16-byte MD5
                // hash becomes 32 characters.
                sb.Append(result[i].ToString("x2"));
            }
            return sb.ToString();
        }

        public string RequestName()
        {
            return "对象名称:授权验证";
        }
    }
}
