/*
 * Serves published files to clients in chunks, keeping each one on disk under the package
 * directory and holding a read stream open for it. The constructor loads the published list once,
 * then a timer reloads it on a fixed period. Each reload rebuilds a name-to-FileCache map and
 * starts a background thread that fetches missing files from the data provider. Caches for
 * versions that are no longer published are disposed and their files or directories deleted.
 * Requests go through StartGetFile for the size and MD5, then GetFile for each chunk, and both
 * check that the requested version matches the current publish time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Text;
using System.IO;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.OtherUtility
{
    public class FileUpgradeService : IFileUpgradeService, IDisposable
    {
        /// <summary>
        /// Prefix-only reply, six bytes like every GetPackage result, returned when the bandwidth
        /// controller grants no bytes for a connection.
        /// </summary>
        private static readonly byte[] EmptyBuffer = new byte[] { 0, 0, 0, 0, 0, 0 };
        private IFileUpgradeDataProvider dataProvider;
        private IBandWidthController bandController;
        private string packageDirectory;
        /// <summary>
        /// Current published list in sorted order; it is null only until the first RefreshFiles
        /// call.
        /// </summary>
        private FileDescription[] allFiles;
        /// <summary>
        /// Per-category results of GetFileDescriptions, cleared whenever the published list
        /// changes.
        /// </summary>
        private ConcurrentDictionary<int, FileDescription[]> fileDescCache;
        /// <summary>
        /// The whole map is swapped for a new one on each change rather than edited, so readers
        /// keep using whichever map they fetched.
        /// </summary>
        private Dictionary<string, FileCache> filesCache;
        private Timer timer;

        public FileUpgradeService(string directory, int updatePeriodMs, IFileUpgradeDataProvider upgradeDataProvider, IBandWidthController bwController)
        {
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }
            packageDirectory = directory;
            dataProvider = upgradeDataProvider;
            bandController = bwController;
            fileDescCache = new ConcurrentDictionary<int, FileDescription[]>();
            RefreshFiles(null);
            // The period is multiplied by 60,000, so a value of 5 gives 300,000 ms between
            // refreshes.
            this.timer = new Timer(RefreshFiles, null, updatePeriodMs * 60 * 1000, updatePeriodMs * 60 * 1000);
        }

        /// <summary>
        /// Owns one published file version: its local copy, an open read stream, its MD5 and its
        /// size. Locking on the instance serializes initialization, reads and disposal.
        /// </summary>
        class FileCache
        {
            bool initialized;
            FileStream fs;
            IFileUpgradeDataProvider provider;
            FileUpgradeService service;
            volatile FileDescription fDesc;

            public FileCache(IFileUpgradeDataProvider dataProvider, FileDescription desc, FileUpgradeService svc)
            {
                this.service = svc;
                this.provider = dataProvider;
                this.fDesc = desc;
                LoadFile();
            }

            /// <summary>
            /// Opens the local copy if it is present and sets initialized; if it is absent, nothing
            /// changes and InitializeCore must fetch it.
            /// </summary>
            void LoadFile()
            {
                string fileName = service.GetFileName(fDesc);
                if (File.Exists(fileName))
                {
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    fs.Position = 0;
                    Md5 = PackageServiceExtention.GetMD5(fs);
                    FileSize = (int)fs.Length;
                    initialized = true;
                }
            }

            /// <summary>
            /// Downloads the file from the provider and writes it to disk before reopening it
            /// through LoadFile. If the provider returns null, the cache stays uninitialized and a
            /// later call tries again.
            /// </summary>
            void InitializeCore()
            {
                if (initialized)
                {
                    return;
                }
                byte[] content = provider.GetFile(Description.Name, DateTime.FromBinary(Time));
                if (content != null)
                {
                    string fileName = service.GetFileName(fDesc);
                    string dir = Path.GetDirectoryName(fileName);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    File.WriteAllBytes(fileName, content);
                    LoadFile();
                }
            }

            /// <summary>
            /// The unlocked check skips the lock once loading has succeeded, and InitializeCore
            /// checks again under the lock, so two callers cannot both download and write the same
            /// file.
            /// </summary>
            public void Initialize()
            {
                if (initialized)
                {
                    return;
                }
                var cache = this;
                Monitor.Enter(cache);
                try
                {
                    InitializeCore();
                }
                finally
                {
                    Monitor.Exit(cache);
                }
            }

            /// <summary>
            /// Copies the four bytes of count in machine byte order into buffer[0..3]; on
            /// little-endian hardware 1024 becomes 00 04 00 00. Bytes 4 and 5 are left alone.
            /// </summary>
            void WritePrefix(byte[] buffer, int count)
            {
                byte[] size = BitConverter.GetBytes(count);
                for (int i = 3; i >= 0; --i)
                {
                    buffer[i] = size[i];
                }
            }

            /// <summary>
            /// Returns count bytes from startPos after a six-byte header, or null if the file can't
            /// be loaded or startPos is outside the file. With FileSize 10000, startPos 9000 and
            /// count 4096, count is trimmed to 1000 and the array has 1006 bytes. When startPos
            /// equals FileSize, the array is only the header, with a count of 0.
            /// </summary>
            public byte[] GetPackage(int startPos, int count)
            {
                Initialize();
                if (!initialized)
                {
                    return null;
                }

                if (startPos < 0 || startPos > FileSize)
                {
                    return null;
                }

                // The sum is taken as long so that a large startPos plus count cannot wrap before
                // the comparison.
                if ((long)startPos + count > FileSize)
                {
                    count = FileSize - startPos;
                }

                byte[] result = new byte[count + 6];

                var cache = this;
                // Seek and Read share one stream, so they must run as a pair under the lock or
                // concurrent requests would move each other's position.
                Monitor.Enter(cache);
                try
                {
                    fs.Seek(startPos, SeekOrigin.Begin);
                    fs.Read(result, 6, count);
                }
                finally
                {
                    Monitor.Exit(cache);
                }
                WritePrefix(result, count);
                return result;
            }

            /// <summary>
            /// Loads the file if needed and reports its MD5 and size; if it can't be loaded, the
            /// result is ServerError.
            /// </summary>
            public FileMd5QueryResult StartGetFile()
            {
                FileMd5QueryResult result = new FileMd5QueryResult();
                Initialize();
                if (!initialized)
                {
                    result = new FileMd5QueryResult();
                    result.Success = false;
                    result.Error = VersionQueryError.ServerError;
                    return result;
                }
                result = new FileMd5QueryResult();
                result.Success = true;
                result.Md5 = this.Md5;
                result.Size = FileSize;
                return result;
            }

            public void Dispose()
            {
                var cache = this;
                Monitor.Enter(cache);
                try
                {
                    if (fs != null)
                    {
                        fs.Dispose();
                    }
                }
                finally
                {
                    Monitor.Exit(cache);
                }
            }

            public void DeleteFileAndDispose()
            {
                Dispose();
                File.Delete(service.GetFileName(fDesc));
            }

            /// <summary>
            /// Used when a name leaves the published list, so every stored version under that name
            /// goes with it.
            /// </summary>
            public void DeleteDirectoryAndDispose()
            {
                Dispose();
                Directory.Delete(service.GetDirectory(fDesc), true);
            }

            /// <summary>
            /// Called only when name and time are unchanged, so the open stream stays valid while
            /// category and feature are updated.
            /// </summary>
            internal void ReplaceFileDesc(FileDescription desc)
            {
                this.fDesc = desc;
            }

            public FileDescription Description
            {
                get
                {
                    return fDesc;
                }
            }

            public long Time
            {
                get
                {
                    return fDesc.Time;
                }
            }

            public bool Initialized
            {
                get
                {
                    return initialized;
                }
            }

            public int FileSize
            {
                get;
                private set;
            }

            public string Md5
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Runs on a background thread after each refresh so that files are downloaded ahead of
        /// requests; caches that are already loaded are skipped.
        /// </summary>
        void InitlializeAllFiles(object files)
        {
            FileCache[] caches = files as FileCache[];
            for (int i = 0; i < caches.Length; ++i)
            {
                var cache = caches[i];
                if (cache.Initialized)
                {
                    continue;
                }
                try
                {
                    cache.Initialize();
                }
                catch
                {
                    // A file that cannot be fetched or written stays uninitialized and is
                    // tried again when a request for it arrives.
                }
            }
        }

        /// <summary>
        /// Also the timer callback, so it runs both at construction and on each period. Sorting by
        /// name hash and then time makes the order repeatable, which lets FilesEqual compare the
        /// arrays position by position.
        /// </summary>
        void RefreshFiles(object state)
        {
            FileDescription[] newFiles = dataProvider.GetAllPublishedFiles().Select(f =>
                    new FileDescription()
                {
                    Category = f.Category,
                    Feature = f.Feature,
                    Name = f.FileName,
                    Time = f.PublishTime.Ticks
                }).OrderBy(a => a.Name.GetHashCode()).ThenBy(a => a.Time).ToArray();

            // First run: build the map from scratch, since there is nothing to reuse or delete.
            if (allFiles == null)
            {
                allFiles = newFiles;
                var firstdic = new Dictionary<string, FileCache>();
                FileDescription[] files = allFiles;
                for (int i = 0; i < files.Length; ++i)
                {
                    FileDescription desc = files[i];
                    // A name listed more than once sorts by time, so the latest time overwrites
                    // earlier entries.
                    firstdic[desc.Name] = new FileCache(dataProvider, desc, this);
                }
                filesCache = firstdic;
                new Thread(new ParameterizedThreadStart(InitlializeAllFiles)).Start(firstdic.Values.ToArray());
                return;
            }

            if (FilesEqual(allFiles, newFiles))
            {
                return;
            }

            var newdic = new Dictionary<string, FileCache>();
            var oldCache = filesCache;
            var toDeleteFiles = new List<string>();
            for (int i = 0; i < newFiles.Length; ++i)
            {
                FileDescription desc = newFiles[i];
                FileCache fCache = null;
                FileCache oldFileCache = null;
                if (oldCache.TryGetValue(desc.Name, out oldFileCache))
                {
                    // Same name and time means the same file on disk, so the existing stream is
                    // reused.
                    if (oldFileCache.Time == desc.Time)
                    {
                        fCache = oldFileCache;
                        fCache.ReplaceFileDesc(desc);
                    }
                    else
                    {
                        // A new time for a known name means that version's file is deleted after
                        // the swap; its directory stays because the new version is stored there
                        // too.
                        toDeleteFiles.Add(oldFileCache.Description.Name);
                    }
                }
                if (fCache == null)
                {
                    fCache = new FileCache(dataProvider, desc, this);
                }
                newdic[desc.Name] = fCache;
            }

            // Names that were cached but are no longer published, whose whole directories are
            // removed below.
            string[] toDelete = (from fName in oldCache.Keys.ToArray()
                                 where !newdic.ContainsKey(fName)
                                 select fName).ToArray();
            allFiles = newFiles;
            // Cleared before the map swap so that category queries are rebuilt from the new
            // allFiles.
            fileDescCache.Clear();
            filesCache = newdic;
            new Thread(new ParameterizedThreadStart(InitlializeAllFiles)).Start(newdic.Values.ToArray());
            // Deletions happen only after filesCache points at the new map, so new requests no
            // longer reach the caches being disposed.
            Thread.Sleep(100);
            try
            {
                foreach (var c in toDeleteFiles)
                {
                    oldCache[c].DeleteFileAndDispose();
                }
                foreach (var c in toDelete)
                {
                    oldCache[c].DeleteDirectoryAndDispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Positional comparison of category, name, feature and time; both arrays must come from
        /// the same sort for this to mean the same file set.
        /// </summary>
        private bool FilesEqual(FileDescription[] array1, FileDescription[] array2)
        {
            if (array1.Length != array2.Length)
            {
                return false;
            }
            for (int i = 0; i < array2.Length; ++i)
            {
                FileDescription fDesc = array1[i];
                FileDescription fDesc2 = array2[i];
                if (fDesc.Category != fDesc2.Category)
                {
                    return false;
                }
                if (fDesc.Name != fDesc2.Name)
                {
                    return false;
                }
                if (fDesc.Feature != fDesc2.Feature)
                {
                    return false;
                }
                if (fDesc.Time != fDesc2.Time)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The timer is disposed first so that no refresh starts while the open streams are being
        /// closed.
        /// </summary>
        public void Dispose()
        {
            this.timer.Dispose();
            if (filesCache != null)
            {
                Thread.Sleep(50);
                var caches = filesCache.Values.ToArray();
                for (int i = 0; i < caches.Length; ++i)
                {
                    caches[i].Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the next chunk of a file version. The chunk size is the controller's value times
        /// 1024, so 64 requests 65536 bytes. A missing name gives SoftNotFound, a different time
        /// gives VersionNotFound, and a failed read gives ServerError.
        /// </summary>
        public PackageResult GetFile(string fName, long ver, int startPos)
        {
            PackageResult result;
            FileCache cache = null;
            if (!filesCache.TryGetValue(fName, out cache))
            {
                result = default(PackageResult);
                result.Success = false;
                result.Error = VersionQueryError.SoftNotFound;
                return result;
            }
            if (cache.Time != ver)
            {
                result = default(PackageResult);
                result.Success = false;
                result.Error = VersionQueryError.VersionNotFound;
                return result;
            }
            int readCount = bandController.GetSizeForNewConnection() * 1024;

            byte[] prefixAndData = readCount == 0 ? EmptyBuffer : cache.GetPackage(startPos, readCount);
            if (prefixAndData == null)
            {
                result = default(PackageResult);
                result.Success = false;
                result.Error = VersionQueryError.ServerError;
                return result;
            }
            if (!bandController.UnLimitBandWidth)
            {
                // Byte 4 of the header is set to 1 whenever the controller reports bandwidth as
                // limited.
                prefixAndData[4] = 1;
            }
            result = default(PackageResult);
            result.Success = true;
            result.Error = VersionQueryError.None;
            result.Content = prefixAndData;
            return result;
        }

        public FileDescription[] GetFileDescriptions(int category)
        {
            // Matches any file sharing at least one bit with the mask, so category 3 returns files
            // tagged 1, 2 or 3. Results are cached per mask value until the next change.
            return fileDescCache.GetOrAdd(category, c => allFiles.Where(a => (a.Category & c) > 0).ToArray());
        }

        /// <summary>
        /// Same name and version checks as GetFile, then returns the cache's size and MD5 without
        /// reading any file data.
        /// </summary>
        public FileMd5QueryResult StartGetFile(string fName, long ver)
        {
            FileMd5QueryResult result = new FileMd5QueryResult(); ;
            FileCache cache = null;
            if (!filesCache.TryGetValue(fName, out cache))
            {
                result.Success = false;
                result.Error = VersionQueryError.SoftNotFound;
                return result;
            }
            if (cache.Time != ver)
            {
                result.Success = false;
                result.Error = VersionQueryError.VersionNotFound;
                return result;
            }
            return cache.StartGetFile();
        }

        /// <summary>
        /// Each version is stored as packageDirectory/Name/Time, with Time written as ticks, so
        /// several versions of one name can exist side by side.
        /// </summary>
        private string GetFileName(FileDescription desc)
        {
            return Path.Combine(Path.Combine(packageDirectory, desc.Name), desc.Time.ToString());
        }

        private string GetDirectory(FileDescription desc)
        {
            return Path.Combine(packageDirectory, desc.Name);
        }
    }
}
