/*
 * Holds process-wide UI state around one Business.GlobalHelper instance, plus small helpers for
 * the forms. The static constructor builds that instance from Program.AppName and passes
 * _GlobalState and _GlobalMsg by ref, so the business layer can write its status into them.
 * GetLockPass reads the lock code from that instance's _MiddleWareArgs and caches the decrypted
 * text. ReCreateGlobalHelper swaps in a fresh instance. Other members delete a directory tree,
 * read a version text file and raise a stop event.
 */
using Aop.Api.Domain;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using System.IO;
using System.Runtime.CompilerServices;


namespace Tiger.MiddleWare.UI
{
    public static class GlobalHelper
    {
        public static bool isOpenSetting = false;
        /// <summary>
        /// Cache for GetLockPass. An empty value means "not yet decrypted", so an empty result is
        /// retried on every call.
        /// </summary>
        public static string lockPass = "";
        public static bool _GlobalState;
        public static Business.Message _GlobalMsg;
        public static Business.GlobalHelper _Global;

        static GlobalHelper()
        {
            _GlobalState = true;
            _GlobalMsg = new Business.Message();

            try
            {
                VoucherDetail voucherDetail = new Aop.Api.Domain.VoucherDetail();

                _Global = new Business.GlobalHelper(Program.AppName, ref _GlobalState, ref _GlobalMsg, false);
            }
            catch (Exception ex)
            {
                // MessageBox resolves to this namespace's wrapper, not the Forms class. Exiting
                // means no code runs with _Global left null.
                MessageBox.Show(ex.ToString());
                Environment.Exit(0);
            }
        }

        public static string GetLockPass()
        {
            try
            {
                // Decryption runs only while the cache is empty and a non-empty LockCode exists.
                // Otherwise the cached or empty value is returned.
                if (string.IsNullOrEmpty(lockPass))
                {
                    string code;
                    if (_Global._MiddleWareArgs != null)
                    {
                        code = _Global._MiddleWareArgs.LockCode;
                        if (!string.IsNullOrEmpty(code))
                        {
                            lockPass = Tiger.Global.MD5Helper.DecryptDES(code, "YOUR_DES_KEY");
                        }
                    }
                }
                return lockPass;
            }
            catch (Exception ex)
            {
                // On failure the caller still gets the current cache, which is usually empty.
                MessageBox.Show("" + ex.Message);
                return lockPass;
            }
        }

        public static void ReCreateGlobalHelper()
        {
            try
            {
                // If construction throws, the previous _Global stays in place, and unlike the
                // static constructor the process keeps running.
                _Global = new Business.GlobalHelper(Program.AppName, ref _GlobalState, ref _GlobalMsg, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        public static void DelectDir(string srcPath)
        {
            try
            {

                DirectoryInfo dir = new DirectoryInfo(srcPath);
                FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();

                // Subdirectories are removed recursively and files one by one. This empties the
                // folder so the non-recursive Directory.Delete below can succeed. Any exception
                // stops the loop and is discarded, which can leave a partial deletion.
                for (int i = 0; i < fileinfo.Length; i++)
                {
                    FileSystemInfo file = fileinfo[i];

                    if (file is DirectoryInfo)
                    {
                        DirectoryInfo subdir = new DirectoryInfo(file.FullName);
                        subdir.Delete(true);
                    }
                    else
                    {
                        File.Delete(file.FullName);
                    }
                }

                Directory.Delete(srcPath);
            }
            catch (Exception ex)
            {
            }
        }

        public static string GetCurrentVersionInfo()
        {
            try
            {

                string binRoot = AppDomain.CurrentDomain.BaseDirectory;
                string fileDir = binRoot + "VersionInfo.dat";

                FileStream fileStream;
                if (File.Exists(fileDir))
                {
                    fileStream = new FileStream(fileDir, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                }
                else
                {
                    return "";
                }

                StreamReader sr;
                sr = new StreamReader(fileStream);
                StringBuilder versionInfo = new StringBuilder();
                string line;

                while ((line = sr.ReadLine()) != null)
                {

                    // Each line is re-terminated with CRLF, so reading the lines "a" and "b"
                    // yields "a\r\nb\r\n". A missing file or any read error yields "".
                    versionInfo.Append(line + "\r\n");
                }
                sr.Close();
                sr.Dispose();
                fileStream.Close();
                fileStream.Dispose();
                string versionContent = versionInfo.ToString();
                return versionContent;
            }
            catch (Exception ex)
            {
                string tresult = ex.ToString();

                return "";
            }
        }

        public static event EventHandler _StopService;
        public static void StopService()
        {
            // Passes null sender and args. With no subscribers, nothing happens.
            _StopService?.Invoke(null, null);
        }
    }
}
