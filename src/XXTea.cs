/*
 * Runs the XXTEA block cipher over byte arrays with a 16-byte key and returns the result either as
 * a plain array or as a pooled MemoryStream. Encryption packs the data into little-endian 32-bit
 * words plus a trailing word that holds the byte length, runs the mixing rounds and unpacks every
 * word. Decryption packs without a length word, reverses the rounds and uses the trailing word to
 * check and trim the output length. Two static word buffers are reused by every call, one for the
 * data and one for the key.
 */
using System.IO;
using Net;

public class XXTea
{
    private const uint XXTEA_DELTA = 0x9e3779b9;

    /// <summary>
    /// Each buffer holds 16384 words. Larger inputs get a fresh array instead, and every packing
    /// call first zeroes the buffer it is given.
    /// </summary>
    private static uint[] uintArrayForReuse_1 = new uint[256 * 64];
    private static uint[] uintArrayForReuse_2 = new uint[256 * 64];

    /// <summary>
    /// Mixing function for one word. k is indexed with (p &amp; 3) ^ e, which stays within 0..3, so
    /// the key array needs four words.
    /// </summary>
    private static uint XXTEA_MX(uint z, uint y, uint p, uint e, uint sum, uint[] k)
    {
        return (((z >> 5 ^ y << 2) + (y >> 3 ^ z << 4)) ^ ((sum ^ y) + (k[(p & 3) ^ e] ^ z)));
    }

    private static void xxtea_long_encrypt(uint[] v, uint len, uint[] k)
    {
        uint n = len - 1;
        // The round count falls as the word count grows: 3 words give n = 2 and q = 6 + 52 / 3 =
        // 23 rounds. Arrays of fewer than two words are returned unchanged.
        uint z = v[n], y = v[0], p, q = 6 + 52 / (n + 1), sum = 0, e;

        if (n < 1)
        {
            return;
        }

        while (0 < q--)
        {
            sum += XXTEA_DELTA;
            e = sum >> 2 & 3;
            for (p = 0; p < n; p++)
            {
                y = v[p + 1];
                z = v[p] += XXTEA_MX(z, y, p, e, sum, k);
            }

            y = v[0];
            z = v[n] += XXTEA_MX(z, y, p, e, sum, k);
        }
    }

    private static void xxtea_long_decrypt(uint[] v, uint len, uint[] k)
    {
        uint n = len - 1;
        // Starts sum at the value encryption ends with after q rounds and subtracts one delta per
        // round until it reaches zero, walking the words from last to first.
        uint z = v[n], y = v[0], p, q = 6 + 52 / (n + 1), sum = q * XXTEA_DELTA, e;

        if (n < 1)
        {
            return;
        }

        while (sum != 0)
        {
            e = sum >> 2 & 3;
            for (p = n; p > 0; p--)
            {
                z = v[p - 1];
                y = v[p] -= XXTEA_MX(z, y, p, e, sum, k);
            }

            z = v[n];
            y = v[0] -= XXTEA_MX(z, y, p, e, sum, k);
            sum -= XXTEA_DELTA;
        }
    }

    private static uint[] xxtea_to_long_array(byte[] data, uint len, int include_length, out uint ret_len, uint[] reuseUintArray)
    {
        int i;
        for (i = 0; i < reuseUintArray.Length; i++)
        {
            reuseUintArray[i] = 0;
        }

        uint n;
        // The word count rounds up. For example, len 5 gives 5 >> 2 = 1 plus one for the leftover
        // byte, so 2 words; with include_length a third word stores 5.
        uint uint_data_len = len >> 2;
        uint_data_len = (len & 3) != 0 ? uint_data_len + 1 : uint_data_len;
        uint[] uint_data;
        if (include_length > 0)
        {
            if ((uint_data_len + 1) << 2 > reuseUintArray.Length)
            {
                reuseUintArray = new uint[(uint_data_len + 1) << 2];
            }
            uint_data = reuseUintArray;
            uint_data[uint_data_len] = len;
            ret_len = uint_data_len + 1;
        }
        else
        {
            if (uint_data_len > reuseUintArray.Length)
            {
                reuseUintArray = new uint[uint_data_len];
            }
            uint_data = reuseUintArray;
            ret_len = uint_data_len;
        }

        for (n = 0; n < len; n++)
        {
            // Byte n goes into word n / 4 at bit offset 8 * (n % 4), so the first byte is the
            // lowest byte of its word.
            uint_data[n >> 2] |= (uint)data[n] << (int)((n & 3) << 3);
        }

        return uint_data;
    }

    private static byte[] xxtea_to_byte_array(uint[] data, uint len, int include_length, out uint ret_len)
    {
        uint i;
        uint n = len << 2;

        if (include_length > 0)
        {
            uint m = data[len - 1];
            // The stored length must fall within the last data word. With 3 words n = 12, so a
            // length of 5 to 8 is accepted and any other value returns null.
            if (m < n - 7 || m > n - 4)
            {
                ret_len = 0;
                return null;
            }
            n = m;
        }

        byte[] byte_data = new byte[n];
        for (i = 0; i < n; i++)
        {
            byte_data[i] = (byte)(data[i >> 2] >> (int)((i & 3) << 3) & 0xff);
        }

        ret_len = n;
        return byte_data;
    }

    private static MemoryStream xxtea_to_byte_array_ext(uint[] data, uint len, int include_length, out uint ret_len)
    {
        uint i;
        uint n = len << 2;
        byte[] byte_data;
        MemoryStream stream;
        if (include_length > 0)
        {
            uint m = data[len - 1];
            if (m < n - 7 || m > n - 4)
            {
                ret_len = 0;
                return null;
            }
            n = m;
        }
        // The acquired stream goes to the caller, who returns it to MemoryStreamPool. After
        // SetLength, the bytes are written straight into its internal buffer.
        stream = MemoryStreamPool.AcquireMemoryStream();
        stream.SetLength(n);
        byte_data = stream.GetBuffer();
        for (i = 0; i < n; i++)
        {
            byte_data[i] = (byte)(data[i >> 2] >> (int)((i & 3) << 3) & 0xff);
        }

        ret_len = n;
        return stream;
    }

    public static byte[] xxtea_encrypt(byte[] data, uint len, byte[] key, out uint ret_len)
    {
        byte[] ret_data;

        uint[] v, k;
        uint v_len = 0, k_len = 0;
        v = xxtea_to_long_array(data, len, 1, out v_len, uintArrayForReuse_1);
        // Only the first 16 key bytes are read, packed into four words.
        k = xxtea_to_long_array(key, 16, 0, out k_len, uintArrayForReuse_2);
        xxtea_long_encrypt(v, v_len, k);
        ret_data = xxtea_to_byte_array(v, v_len, 0, out ret_len);
        return ret_data;
    }

    public static MemoryStream xxtea_encrypt_ext(byte[] data, uint len, byte[] key, out uint ret_len)
    {
        MemoryStream ret_data;

        uint[] v, k;
        uint v_len = 0, k_len = 0;
        v = xxtea_to_long_array(data, len, 1, out v_len, uintArrayForReuse_1);
        k = xxtea_to_long_array(key, 16, 0, out k_len, uintArrayForReuse_2);
        xxtea_long_encrypt(v, v_len, k);
        ret_data = xxtea_to_byte_array_ext(v, v_len, 0, out ret_len);
        return ret_data;
    }

    public static byte[] xxtea_decrypt(byte[] data, uint len, byte[] key, out uint ret_len)
    {
        byte[] ret_data;

        uint[] v, k;
        uint v_len;
        v = xxtea_to_long_array(data, len, 0, out v_len, uintArrayForReuse_1);
        uint k_len;
        k = xxtea_to_long_array(key, 16, 0, out k_len, uintArrayForReuse_2);
        xxtea_long_decrypt(v, v_len, k);
        ret_data = xxtea_to_byte_array(v, v_len, 1, out ret_len);
        return ret_data;
    }

    public static MemoryStream xxtea_decrypt_ext(byte[] data, uint len, byte[] key, out uint ret_len)
    {
        MemoryStream ret_data;

        uint[] v, k;
        uint v_len;
        v = xxtea_to_long_array(data, len, 0, out v_len, uintArrayForReuse_1);
        uint k_len;
        k = xxtea_to_long_array(key, 16, 0, out k_len, uintArrayForReuse_2);
        xxtea_long_decrypt(v, v_len, k);
        ret_data = xxtea_to_byte_array_ext(v, v_len, 1, out ret_len);
        return ret_data;
    }
}
