/*
 * Keeps a process-wide, lock-guarded cache of width/height pairs looked up by serial number and
 * then by tag name; callers store with AddOrUpdate and read back with GetSizeMap.
 */
using System.Collections.Generic;
using System.Drawing.Printing;

namespace Tiger.App.Service.Request
{
    public static class PrintTemplateSizeMap
    {
        /// <summary>
        /// Outer key is serial_no, inner key is tag_name, so one serial can hold sizes for many
        /// tags.
        /// </summary>
        private static Dictionary<string, Dictionary<string, SizeMap>> _sizeMap;
        private static object _obj;
        public static void AddOrUpdate(string serial_no, string tag_name, SizeMap sizeMap)
        {
            // Both methods lock the same _obj, so reads never see a dictionary mid-update.
            lock (_obj)
            {
                if (_sizeMap.ContainsKey(serial_no))
                {
                    // An existing tag under a known serial is overwritten, not duplicated.
                    _sizeMap[serial_no][tag_name] = sizeMap;
                    return;
                }
                _sizeMap.Add(serial_no, new Dictionary<string, SizeMap>() { { tag_name, sizeMap } });
            }
        }

        public static SizeMap GetSizeMap(string serial_no, string tag_name)
        {
            lock (_obj)
            {
                // Returns null when either the serial or the tag is absent.
                if (_sizeMap.ContainsKey(serial_no) && _sizeMap[serial_no].ContainsKey(tag_name))
                {
                    return _sizeMap[serial_no][tag_name];
                }
                return null;
            }
        }

        /// <summary>
        /// Runs once before first use, so the lock object and map exist before any call.
        /// </summary>
        static PrintTemplateSizeMap()
        {
            _obj = new object();
            _sizeMap = new Dictionary<string, Dictionary<string, SizeMap>>();
        }
    }


    public class SizeMap
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

}
