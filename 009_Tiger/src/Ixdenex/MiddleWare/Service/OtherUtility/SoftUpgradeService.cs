/*
 * Serves upgrade packages for several programs, each known by an id, from files kept in one local
 * subdirectory per program. On first use, Initialize reads the programs and their versions from
 * the data provider, building a Software per program and a Version per version string. Each
 * Version opens its file if it is already on disk, and otherwise downloads it from the provider
 * the first time it is queried. GetLatestVersion reports version, size and MD5, while GetPackage
 * returns a chunk of a file behind a six-byte header, with the chunk size set by the bandwidth
 * controller. The provider's Changed event adds and drops versions at run time, and Dispose closes
 * the files of the versions currently listed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.OtherUtility
{
    public class SoftUpgradeService : ISoftUpgradeService, IDisposable
    {
	    #region Members

        /// <summary>
        /// Six bytes matches the header that Version.GetPackage puts before file data, so a
        /// zero-size reply is a header with no payload.
        /// </summary>
        static readonly byte[] EmptyBuffer;

        /// <summary>
        /// Root directory; each program's files go under a subdirectory named by its id, one file
        /// per version named by the version string.
        /// </summary>
        string packageDirectory;

		ISoftUpgradeDataProvider provider;

        /// <summary>
        /// Maps program id to its Software; filled by Initialize and by the Changed handler.
        /// </summary>
        ConcurrentDictionary<string, Software> softwareDic;

        /// <summary>
        /// Set only at the end of Initialize, under the lock, so an exception part way leaves it
        /// false and the next call rebuilds the entries from the start, overwriting any added
        /// before the failure.
        /// </summary>
        bool intilaized;

        Tiger.MiddleWare.Models.IBandWidthController bandController;

        static SoftUpgradeService()
		{
			EmptyBuffer = new byte[6];
		}

        #endregion Members

        #region Constructors

        /// <summary>
        /// Creates the directory when absent; the argument must be a string, since it is cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void EnsureDirectory(object directory)
        {
            if (Directory.Exists((string)directory) == false)
                Directory.CreateDirectory((string)directory);
        }

        /// <summary>
        /// Throws on a null directory; a null provider fails at the event subscription instead.
        /// Nothing is loaded here: the first query or change event triggers Initialize.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SoftUpgradeService(string directory, ISoftUpgradeDataProvider upgradeDataProvider, Tiger.MiddleWare.Models.IBandWidthController bwController)
		{
			if(directory == null)
				throw new System.ArgumentNullException("directory");
			packageDirectory = directory;
			provider = upgradeDataProvider;
			softwareDic = new ConcurrentDictionary<string, Software>();
			bandController = bwController;
			provider.Changed += new EventHandler<VersionChangedEventArgs>(FileProvider_VersionChanged);
		}

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns Success false when the id is unknown. Otherwise the latest version is loaded
        /// first, which may download and write its file, so the size and MD5 returned describe the
        /// file on disk.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public VersionQueryResult GetLatestVersion(string softId)
		{
			Software soft;
			Version ver;
			VersionQueryResult retVal = new VersionQueryResult();
			if(!intilaized)
			{
				Initialize();
			}
			if(softwareDic.TryGetValue(softId, out soft))
			{
				ver = soft.Latest;
				if(ver.Initialized == false)
				{
					ver.Initialize();
				}
				retVal.Success = true;
				retVal.Version = ver.Ver;
				retVal.Size = ver.FileSize;
				retVal.Md5 = ver.Md5;
				return retVal;
			}
			retVal.Success = false;
			return retVal;
		}

        /// <summary>
        /// A version string equal to the latest one takes a shortcut; other strings are looked up
        /// in the version table, with SoftNotFound and VersionNotFound reported separately.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PackageResult GetPackage(string softId, string ver, int startPos)
		{
			Software soft;
			Version version=null;
			PackageResult retVal = new PackageResult();
			if (!intilaized)
			{
				Initialize();
			}
			if(softwareDic.TryGetValue(softId, out soft) == false)
			{
				retVal.Success = false;
				retVal.Error = VersionQueryError.SoftNotFound;
				return retVal;
			}
			if (ver == soft.Latest.Ver)
			{
				version = soft.Latest;
			}
			else
			{
				if (!soft.Versions.TryGetValue(ver, out version))
				{
					retVal.Success = false;
					retVal.Error = VersionQueryError.VersionNotFound;
					return retVal;
				}
			}
			// The controller's value is scaled by 1024 to get the chunk length in bytes; for
			// example 64 asks for 65536 bytes from startPos, or fewer near the end of the file.
			int bufSize = bandController.GetSizeForNewConnection() * 1024;
			if (version.Initialized == false)
			{
				version.Initialize();
			}
			byte[] buffer;
			// A zero size skips reading the file and answers with the bare six-byte header.
			if (bufSize == 0)
			{
				buffer = EmptyBuffer;
			}
			else
			{
				buffer = version.GetPackage(startPos, bufSize);
			}
			// Byte 4 of the header is zero as built by GetPackage and becomes 1 when the
			// controller reports a bandwidth limit.
			if (!bandController.UnLimitBandWidth)
			{
				buffer[4] = 1;
			}
			 
			retVal.Success = true;
			retVal.Content = buffer;
			return retVal;

		}

        /// <summary>
        /// Closes the stream of each version in the tables held right now.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
		{
			foreach(var item in softwareDic.Values)
			{
				foreach(var ver in item.Versions.Values)
				{
					ver.Dispose();
				}
			}
		}

        /// <summary>
        /// Locks on the instance and checks the flag again inside, so concurrent first calls build
        /// the tables once. Every item must list its latest version among its available versions,
        /// or an exception stops the load; a version string repeated in one item makes
        /// Dictionary.Add throw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Initialize()
		{
			lock(this)
			{
				if(intilaized)
					return;
				EnsureDirectory(packageDirectory);
				foreach(var item in provider.GetUpgradeItems())
				{
					if (!item.AvailableVersions.Contains(item.LatestVersion))
					{
						throw new Exception("版本上传错误！可用版本列表无最新版本记录！");
					}
					Software soft;
					string dir = Path.Combine(packageDirectory, item.SoftwareId);
					soft = new Software(item.SoftwareId, dir);
					Version ver;
					foreach (var v in item.AvailableVersions)
					{
						// Each Version opens its file here if present; the rest are fetched on
						// first query.
						ver = new Version(provider, soft, v);
						soft.Versions.Add(v, ver);
						if (v == item.LatestVersion)
						{
							soft.SetLatest(ver);
						}
					}
					// Indexer assignment replaces any entry for the same id.
					softwareDic[item.SoftwareId] = soft;
				}
				intilaized = true;
			}
		}

        /// <summary>
        /// Handles a change for one program. An unknown id gets a fresh Software built from the
        /// provider's item. For a known id, a copy of the version table gains the new version
        /// strings and loses the ones the provider no longer lists, while kept versions keep their
        /// open streams.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void FileProvider_VersionChanged(object sender, VersionChangedEventArgs e)
		{
			if (!intilaized)
				Initialize();
			UpgradeItem itm = provider.GetUpgradeItem(e.SoftWareId);
			Software soft;
			if (softwareDic.TryGetValue(e.SoftWareId, out soft) == false)
			{
				soft = new Software(e.SoftWareId, Path.Combine(packageDirectory, itm.SoftwareId));
				foreach (var item in itm.AvailableVersions)
				{
					var ver = new Version(provider, soft, item);
					soft.Versions.Add(item, ver);
					if (item == itm.LatestVersion)
						soft.SetLatest(ver);
				}
				softwareDic[e.SoftWareId] = soft;
				return;
			}
			// Edits happen on a copy that then replaces the old table as a whole, so a reader
			// holding the old table does not see it change during the edit.
			var newVersions = new Dictionary<string, Version>(soft.Versions);
			var oldVersions = soft.Versions.Keys.ToArray();
			// Example: old keys {1.0, 1.1} and provider list {1.1, 1.2} add 1.2 and remove 1.0.
			string[] addVersions = itm.AvailableVersions.Where(v => !oldVersions.Contains(v)).ToArray();
			string[] removeVersions = oldVersions.Where(v => !itm.AvailableVersions.Contains(v)).ToArray();
			foreach (var item in addVersions)
			{
				var ver = new Version(provider, soft, item);
				newVersions.Add(ver.Ver, ver);
			}
			foreach (var item in removeVersions)
			{
				newVersions.Remove(item);
			}
            soft.Reset(newVersions);
            // Latest is reassigned only when it changed; the indexer throws KeyNotFoundException
            // if the provider's latest version is not in the new table.
            if (soft.Latest.Ver != itm.LatestVersion)
                soft.SetLatest(soft.Versions[itm.LatestVersion]);
        }

        #endregion Methods

        /// <summary>
        /// UpgradeSoftware扩展下载
        /// </summary>
        #region 扩展下载
        class Software
        {
            /// <summary>
            /// Keyed by version string; the change handler replaces it as a whole through Reset
            /// rather than editing it in place.
            /// </summary>
            Dictionary<string, Version> versions;

            /// <summary>
            /// Creates the program's directory so version files can be written there.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public Software(string id, string directory)
            {
                Id = id;
                Directory = directory;
                versions = new Dictionary<string, Version>();
                SoftUpgradeService.EnsureDirectory(directory);
            }

            public string Id { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                private set; }

            public string Directory { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                private set; }

            public Version Latest { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                private set; }

            public Dictionary<string, Version> Versions
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get { return versions; }
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetLatest(Version v)
            {
                Latest = v;
            }

            /// <summary>
            /// Swaps in a new table; the old table object is left unchanged.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Reset(Dictionary<string, Version> newVersions)
            {
                this.versions = newVersions;
            }
        }

        /// <summary>
        /// One version's file: opened read-only once on disk, and kept open to serve chunks until
        /// Dispose.
        /// </summary>
        class Version : IDisposable
        {
            bool initialized;

            /// <summary>
            /// Holds a FileStream, cast at each use; null until the file exists.
            /// </summary>
            object fs;

            ISoftUpgradeDataProvider provider;

            /// <summary>
            /// LoadFile runs right away, so a version whose file is already on disk is ready
            /// without calling Initialize.
            /// </summary>
            public Version(ISoftUpgradeDataProvider dataProvider, Software soft, string ver)
            {
                this.Software = soft;
                Ver = ver;
                provider = dataProvider;
                LoadFile();
            }

            /// <summary>
            /// Position is set back to 0 before hashing; the initialized flag is set only when the
            /// file exists.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void LoadFile()
            {
                string path = Path.Combine(this.Software.Directory, Ver);

                if (File.Exists(path))
                {
                    fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                    FileSize =(int)((FileStream)fs).Length;
                    ((FileStream)fs).Position = 0;
                    Md5 = ((FileStream)fs).GetMD5();
                    initialized = true;
                }
            }

            /// <summary>
            /// Downloads the whole file from the provider, writes it under the program's directory,
            /// then reopens it through LoadFile; the repeated flag check inside the lock keeps a
            /// second waiting caller from downloading again.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void InitializeCore()
            {
                if (initialized == false)
                {
                    byte[] buffer = provider.GetFile(this.Software.Id, Ver);
                    string path = Path.Combine(this.Software.Directory, Ver);
                    File.WriteAllBytes(path, buffer);
                    LoadFile();
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Initialize()
            {
                if (initialized)
                    return;
                Version self = this;
                lock (self)
                {
                    InitializeCore();
                }
            }

            /// <summary>
            /// Copies the four bytes of BitConverter.GetBytes(count) into buffer[0..3] in the
            /// machine's byte order; for 1000 on a little-endian machine they are E8 03 00 00.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void WritePrefix(byte[] buffer,int count)
            {
                byte[] pre = BitConverter.GetBytes(count);
                for (int i = 3; i >=0 ; i--)
                {
                    buffer[i] = pre[i];
                }
            }

            /// <summary>
            /// startPos may equal FileSize, which gives an empty payload. A count that runs past
            /// the end is cut; e.g. FileSize 10000, startPos 9000, count 65536 gives count 1000 and
            /// a 1006-byte array: count in bytes 0 to 3, zeros in 4 and 5, data from 6. The sum is
            /// taken as long so a large count cannot wrap.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] GetPackage(int startPos, int count)
            {
                byte[] retVal=null;
                if (startPos < 0 || startPos > this.FileSize)
                {
                    throw new ArgumentOutOfRangeException("startPos");
                }
                if ((long)startPos + count > this.FileSize)
                {
                    count = FileSize - startPos;
                }
                retVal = new byte[count + 6];
                Version self = this;
                // The lock keeps Seek and Read together, since all callers share one stream
                // position.
                lock (self)
                {
                    ((FileStream)fs).Seek(startPos, SeekOrigin.Begin);
                    ((FileStream)fs).Read(retVal, 6, count);
                }
                WritePrefix(retVal, count);
                return retVal;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Dispose()
            {
                if (this.fs != null)
                    ((FileStream)this.fs).Close();
            }

            public Software Software { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                private set; }

            public string Ver { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                private set; }

            public bool Initialized
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get { return initialized; }
            }


            public int FileSize { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                private set; }

            public string Md5 { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                private set; }
        }
        #endregion
    }
}
