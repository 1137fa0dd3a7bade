/*
 * Defines cache file categories and the delegate signatures used for cache file info and deletion
 * results, raw audio data delivery, device status changes and multiport push configuration
 * results. CacheFileType starts at Misc = 0, so Image, Audio and Video are 1, 2 and 3.
 */
using System;
using nim_ios;

namespace NIM
{
    public enum CacheFileType
    {
        Misc = 0,
        Image,
        Audio,
        Video
    };

    public delegate void GetCacheFileInfoDelegate(global::NIM.CacheFileInfo info);
    public delegate void DeleteCacheFileDelegate(ResponseCode code);
    public delegate void AudioDataHandler(UInt64 time, IntPtr data, UInt32 size, int rate);
    /// <summary>
    /// The size is passed by ref, so the handler can write a size back to its caller.
    /// </summary>
    public delegate void AudioDataSyncHandler(IntPtr data, ref UInt64 size, int rate);
    public delegate void AudioDataExHandler(UInt64 time, IntPtr data, UInt32 size, int channels, int rate, int volume, string json_extension);
    public delegate void DeviceStatusHandler(global::NIM.NIMDeviceType type, UInt32 status, string devicePath);
    public delegate void ConfigMultiportPushDelegate(global::NIM.ResponseCode response, global::NIM.ConfigMultiportPushParam param);

}
