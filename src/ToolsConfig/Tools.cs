/*
 * Static helpers for chat images and files: picking images from the device gallery through
 * NativeGallery, building per-platform file paths, saving and reading raw bytes, and turning image
 * files or textures into JPEG data URIs. Gallery results are not returned directly. The callbacks
 * store them in static state, TakePhotoPicture for multiple paths and SendPhotoPath plus a shared
 * texture for a single pick, and callers read that state afterwards. The texture helpers copy GPU
 * textures into readable Texture2D objects through a temporary RenderTexture.
 */
namespace ToolsConfig {
using NativeGalleryNamespace;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

class Tools
{
    #region　相册
    private static List<string> _takePhoto = new List<string>();
    static NativeGallery.MediaPickMultipleCallback jf;
    internal static List<string> TakePhotoPicture
    {
        get
        {
            return _takePhoto;
        }
        set
        {
            // The setter ignores null, so TakePhotoPicture never returns null.
            if (value != null)
            {
                _takePhoto = value;
            }
        }
    }

    static Texture2D texture = null;

    internal static void TakePhoto(int maxSize = -1)
    {
        NativeGallery.Permission permission = NativeGallery.GetImagesFromGallery((paths) =>
        {
            Debug.Log("Image path: " + paths);
            // A null result leaves the previous list untouched; otherwise the list is replaced by
            // the new paths in order.
            if (paths != null)
            {
                _takePhoto.Clear();
                for (int i = 0; i < paths.Length; i++)
                {
                    _takePhoto.Add(paths[i]);
                    Debug.Log(_takePhoto[i]);
                }
                if (_takePhoto == null)
                {
                    Debug.Log("Couldn't load texture from " + paths);
                    return;
                }
            }
        }, "选择图片", "image/png", maxSize);

        Debug.Log("Permission result: " + permission);
    }
    internal static string SendPhotoPath = null;
    /// <summary>
    /// Returns the static texture as it stands when GetImageFromGallery returns. That is the new
    /// image only if the callback has already run; otherwise it is the texture from an earlier
    /// pick, or null. SendPhotoPath and the texture can also be read later.
    /// </summary>
    internal static Texture2D TakeLeafletPhoto(int maxSize = -1)
    {
        NativeGallery.Permission permission = NativeGallery.GetImageFromGallery((path) =>
        {
            Debug.Log("Image path: " + path);
            if (path != null)
            {
                SendPhotoPath = path;
                // Create Texture from selected image
                texture = NativeGallery.LoadImageAtPath(path, maxSize, true, true, false);
                if (texture == null)
                {
                    Debug.Log("Couldn't load texture from " + path);
                    return;
                }
            }
        }, "选择图片", "image/png", maxSize);

        Debug.Log("Permission result: " + permission);
        return texture;
    }

    /// <summary>
    /// Makes a readable copy by drawing the source into a temporary RenderTexture and reading it
    /// back. The previously active RenderTexture is restored and the temporary one released so
    /// other rendering is not left pointing at it.
    /// </summary>
    private static Texture2D duplicateTexture(Texture2D source)
    {
        RenderTexture renderTex = RenderTexture.GetTemporary(
                    source.width,
                    source.height,
                    0,
                    RenderTextureFormat.Default,
                    RenderTextureReadWrite.Linear);
        Graphics.Blit(source, renderTex);
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = renderTex;
        Texture2D readableText = new Texture2D(source.width, source.height);
        readableText.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
        readableText.Apply();
        RenderTexture.active = previous;
        RenderTexture.ReleaseTemporary(renderTex);
        return readableText;
    }

    #endregion
    #region　编码转换
    /// <summary>
    /// 设置utf8的编码
    /// </summary>
    /// <param name="unicodeString"></param>
    /// <returns></returns>
    internal static string get_utf8(string unicodeString)
    {
        // Encoding and then decoding returns valid text unchanged. With the default UTF8Encoding
        // an unpaired surrogate comes back as U+FFFD, and null input throws.
        UTF8Encoding utf8 = new UTF8Encoding();
        byte[] encodedBytes = utf8.GetBytes(unicodeString);
        return utf8.GetString(encodedBytes);
    }
    #endregion
    #region　文件临时交移存
    //保存路径
    internal static string PathForFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //沙盒中的Documents文件夹                                                           
            string path = Application.persistentDataPath.Substring(0, Application.persistentDataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return System.IO.Path.Combine(System.IO.Path.Combine(path, "Documents"), filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Android uses the parent folder of persistentDataPath and other platforms that of
            // dataPath, so /x/y/files gives /x/y/name.
            string path = Application.persistentDataPath;

            path = path.Substring(0, path.LastIndexOf('/'));
            return System.IO.Path.Combine(path, filename);
        }
        string path_win = Application.dataPath;
        path_win = path_win.Substring(0, path_win.LastIndexOf('/'));
        return System.IO.Path.Combine(path_win, filename);
    }
    
    internal static void SaveNativeFile(byte[] bytes, string path)
    {
        // ReadFile creates an empty file when none exists, so this check alone can create the
        // file. Identical contents skip the write, so an empty array for a missing file leaves
        // just that empty file.
        if (System.Linq.Enumerable.SequenceEqual(bytes, ReadFile(path)))
        {
            return;
        }
        // FileMode.Create truncates an existing file before writing.
        FileStream fs = new FileStream(path, FileMode.Create);
        fs.Write(bytes, 0, bytes.Length);
        fs.Flush();
        fs.Close();
        Debug.Log("保存" + path + "---完成");
    }
    /// <summary>
    /// The screen size is only a starting size; LoadImage resizes the texture to the decoded image.
    /// Returns null if the file is missing or no image, or if reading throws.
    /// </summary>
    internal static Texture2D GetNativeFile(string path)
    {
        try
        {
            string filePath = path;
            // Checking existence first stops ReadFile from creating an empty file here.
            if (!File.Exists(filePath))
            {
                return null;
            }
            byte[] byt = ReadFile(filePath);
            int width = Screen.width;
            int height = Screen.height;
            Texture2D texture = new Texture2D(width, height);
            //将图片信息加载到Texture2D
            if (!texture.LoadImage(byt))
            {
                return null;
            }
            Debug.Log("获取到本地的图片");
            return texture;            
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return null;
        }
    }
    ///filePath传入组合好路径的文件名称
    //读取文件
    internal static byte[] ReadFile(string filePath)
    {
        /// 创建文件读取流
        FileStream fileStream;
        // A missing file is created empty and an empty array is returned, so callers cannot tell a
        // missing file from an empty one.
        if(File.Exists(filePath))
        {
            fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);

        }
        else            //如果不存在则创建
        {
            fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite);

        }
        fileStream.Seek(0, SeekOrigin.Begin);
        /// 创建文件长度缓冲区
        byte[] bytes = new byte[fileStream.Length];
        /// 读取文件
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        /// 释放文件读取流
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;
        return bytes;
    }
    #endregion
    #region　图片的编码转换
    /// <summary>
    /// 图片路径  把图片转成base64
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    internal static string ImgToBase64String(string path)
    {
        // Any exception, such as a missing file, is logged and null is returned.
        try
        {
            FileStream filestream = new FileStream(path, FileMode.Open, FileAccess.Read);
            byte[] arr = new byte[filestream.Length];
            filestream.Read(arr, 0, (int)filestream.Length);
            filestream.Close();

            string txt = Convert.ToBase64String(arr);
            Debug.Log("获取当前图片base64为---" + txt);
            // The prefix always names JPEG, whatever format the file bytes are in.
            return "data:image/jpeg;base64," + txt ;
        }
        catch (Exception e)
        {
            Debug.Log("ImgToBase64String 转换失败:" + e.Message);
        }
        return null;
    }
    /// <summary>
    /// 将Texture2D转为base64编码格式
    /// </summary>
    /// <param name="texture"></param>
    /// <returns></returns>
    internal static string TextureToBase64(Texture2D texture)
    {
        string base64 = string.Empty;
        // EncodeToJPG needs a CPU-readable texture, such as one made by TextureToTexture2D.
        byte[] arr = texture.EncodeToJPG();
        base64 = "data:image/jpeg;base64," + Convert.ToBase64String(arr);
        return base64;
    }
    /// <summary>
    /// 将Texture转为Texture2D
    /// </summary>
    /// <param name="texture"></param>
    /// <returns></returns>
    internal static Texture2D TextureToTexture2D(Texture texture)
    {
        if (texture == null)
        {
            return null;
        }

        // The copy is RGBA32 without mipmaps. The source is drawn into a temporary RenderTexture
        // with a 32-bit depth buffer, read back with ReadPixels from the active RenderTexture, and
        // the previously active one is restored afterwards.
        Texture2D texture2d = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false);
        RenderTexture currentRT = RenderTexture.active;
        RenderTexture renderTexture = RenderTexture.GetTemporary(texture.width, texture.height, 32);

        Graphics.Blit(texture, renderTexture);
        RenderTexture.active = renderTexture;

        texture2d.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        texture2d.Apply();

        RenderTexture.active = currentRT;

        RenderTexture.ReleaseTemporary(renderTexture);

        return texture2d;
    }
    #endregion
}
}
