using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps a buffer file of 32 blocks under the save folder, so that when the disk fills up a block
/// can be given back and the save in progress still fits. OnNumberOfBlockChanged tells how many
/// blocks are left.
/// </summary>
public static class DiskUtils
{
    public const int BlockCount = 32;
    private const int BlockSize = 32 * 1024;

    public static event Action<int> OnNumberOfBlockChanged;

    private static string BufferPath
    {
        get { return Path.Combine(Application.persistentDataPath, "buffer.bin"); }
    }

    /// <summary>Makes the buffer whole again; false when the disk has no room for it.</summary>
    public static bool AllocateBufferFile()
    {
        try
        {
            using (var file = new FileStream(BufferPath, FileMode.OpenOrCreate, FileAccess.Write))
            {
                if (file.Length == (long)BlockCount * BlockSize)
                    return true;
                file.SetLength((long)BlockCount * BlockSize);
            }
            OnNumberOfBlockChanged?.Invoke(BlockCount);
            return true;
        }
        catch (IOException)
        {
            return false;
        }
    }

    /// <summary>Gives one block of the buffer back to the disk; false when none is left.</summary>
    public static bool ReleaseBlock()
    {
        var info = new FileInfo(BufferPath);
        var blocks = info.Exists ? (int)(info.Length / BlockSize) : 0;
        if (blocks == 0)
            return false;
        using (var file = new FileStream(BufferPath, FileMode.Open, FileAccess.Write))
            file.SetLength((long)(blocks - 1) * BlockSize);
        OnNumberOfBlockChanged?.Invoke(blocks - 1);
        return true;
    }
}
