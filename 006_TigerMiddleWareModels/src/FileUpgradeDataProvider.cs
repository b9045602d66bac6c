/*
 * Serves one of two fixed in-memory lists of package files for upgrades, and reads a listed file's
 * bytes from the manifest resources of the assembly holding Resource. Before Switch is called,
 * GetAllPublishedFiles returns the first list; afterwards it returns the second. Each listing call
 * records the array that GetFile searches, so GetFile needs a prior listing call and matches by
 * name and exact publish time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 提供文件升级所需数据
    /// </summary>
    public class FileUpgradeDataProvider : IFileUpgradeDataProvider
    {
        /// <summary>
        /// List served before Switch; two entries are identical, so a lookup by name and time finds
        /// the first of them.
        /// </summary>
        SoftPackageFile[] files1 = new SoftPackageFile[]
        {
            new SoftPackageFile
            {
                Category=1,
                FileName="HID.Net.dll",
                PublishTime=new DateTime(2020,1,1)
            },
            new SoftPackageFile
            {
                Category=1,
                FileName="JT808Protocol.dll",
                PublishTime=new DateTime(2020,1,1)
            },
            new SoftPackageFile
            {
                Category=1,
                FileName="JT808Protocol.dll",
                PublishTime=new DateTime(2020,1,1)
            },
            new SoftPackageFile
            {
                Category=2,
                FileName="JT808Protocol.dll",
                PublishTime=new DateTime(2020,1,1)
            },
            new SoftPackageFile
            {
                Category=3,
                FileName="Newtonsoft.Json.dll",
                PublishTime=new DateTime(2020,1,1)
            }
        };

        SoftPackageFile[] files2=new SoftPackageFile[]
        {
            new SoftPackageFile
            {
                // Only entry with ResourceName, so GetFile loads the resource Resource.HID_dll
                // instead of one named after the file.
                Category=1,
                FileName="HID.Net.dll",
                ResourceName="Resource.HID_dll"
            },
            new SoftPackageFile
            {
                Category=1,
                FileName="JT808Protocol.dll",
                PublishTime=new DateTime(2020,1,1)
            },
            new SoftPackageFile
            {
                Category=2,
                FileName="JT808Protocol.dll",
                PublishTime=new DateTime(2020,1,1)
            },
            new SoftPackageFile
            {
                Category=3,
                FileName="Newtonsoft.Json.dll",
                PublishTime=new DateTime(2020,1,1)
            },
            new SoftPackageFile
            {
                Category=1,
                FileName="Newtonsoft.Json.dll"
            },
            new SoftPackageFile
            {
                Category=1,
                FileName="Newtonsoft.Json.dll"
            }
        };

        /// <summary>
        /// Set only by Switch and never cleared, so the second list stays in use from then on.
        /// </summary>
        private bool switched;
        /// <summary>
        /// Makes the time stamping run once, so later listings return the same times that GetFile
        /// must match.
        /// </summary>
        private bool timeAttached;
        /// <summary>
        /// Null until the first GetAllPublishedFiles call; calling GetFile before that fails.
        /// </summary>
        private SoftPackageFile[] currentFiles;

        public void Switch()
        {
            switched = true;
        }

        public IEnumerable<PublishedFile> GetAllPublishedFiles()
        {
            if (!switched)
            {
                currentFiles = files1;
                return files1;
            }

            if (!timeAttached)
            {
                foreach (var file in files2)
                {
                    if (file.PublishTime == DateTime.MinValue)
                    {
                        file.PublishTime = DateTime.Now;
                    }
                }
                timeAttached = true;
            }

            currentFiles = files2;
            return files2;
        }

        public byte[] GetFile(string fName, DateTime publishTime)
        {
            // First throws when nothing matches, so callers must pass back a name and time exactly
            // as listed.
            var file = currentFiles.First(item => item.FileName == fName && item.PublishTime == publishTime);
            var resName = (file.ResourceName ?? file.FileName);
            // A name not embedded in the assembly gives a null stream, returned to the caller as
            // null.
            var stream = typeof(Resource).Assembly.GetManifestResourceStream(resName);
            if (stream == null)
            {
                return null;
            }

            try
            {
                var buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                return buffer;
            }
            finally
            {
                stream.Dispose();
            }
        }
    }
}
