/*
 * Wraps a CSPkg whose Body holds a protobuf-serialized payload encoded as Base64 text. Pack
 * serializes the whole package for sending, Parse replaces the package with one deserialized from
 * received bytes, and Body<T> decodes and deserializes the payload when it is asked for.
 */
using ProtoBuf;
using System.IO;
using rallario;

namespace Net
{
	public class Message
	{
        public Message()
        {
            pkg = new CSPkg();
            pkg.Head = new CSPkgHead();
            pkg.Body = string.Empty;
        }

        /// <summary>
        /// Builds a package with the command set and the body already encoded; the other header
        /// fields keep their defaults.
        /// </summary>
        public Message(uint cmd, IExtensible body)
        {
            pkg = new CSPkg();
            pkg.Head = new CSPkgHead();
            pkg.Head.CmdID = cmd;
            byte[] data = Serialize(body);
            pkg.Body = Org.BouncyCastle.Utilities.Encoders.Base64.ToBase64String(data);
        }

        public CSPkg PKG
        {
            get { return pkg; }
        }

        public CSPkgHead Head
        {
            get { return pkg.Head; }
        }

        public void SetBody(IExtensible body)
        {
            byte[] data = Serialize(body);
            pkg.Body = Org.BouncyCastle.Utilities.Encoders.Base64.ToBase64String(data);
        }

        /// <summary>
        /// Returns default(T) and logs a warning when Base64 decoding or deserialization throws, so
        /// callers get null for reference types on failure.
        /// </summary>
        public T Body<T>()
        {

            T ret = default(T);
            try
            {
                ret = Deserialize<T>(Org.BouncyCastle.Utilities.Encoders.Base64.Decode(pkg.Body));
            }
            catch (System.Exception e)
            {
                LuaInterface.Debugger.LogWarning("Parse Body Fail!!! " + e.Message);
            }
            return ret;
        }

        public byte[] Pack()
        {
            return Serialize<CSPkg>(pkg);
        }
        private CSPkg pkg;

        /// <summary>
        /// Returns null for a null message rather than an empty array.
        /// </summary>
        public static byte[] Serialize<T>(T msg)
        {
            byte[] result = null;
            if (msg != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serializer.Serialize<T>(ms, msg);
                    result = ms.ToArray();
                }
            }
            return result;
        }

        public static T Deserialize<T>(byte[] message)
        {
            T result = default(T);
            if (message != null)
            {
                using (MemoryStream ms = new MemoryStream(message))
                {
                    result = Serializer.Deserialize<T>(ms);
                }
            }

            return result;
        }

        /// <summary>
        /// Null input logs and returns false without touching pkg. Otherwise pkg is replaced by the
        /// deserialized package, and a null result logs, returns false and leaves pkg null.
        /// </summary>
        public bool Parse(byte[] buff)
        {
            if (buff == null)
            {
                LuaInterface.Debugger.LogWarning("Recv Data is NULL!!!");
                return false;
            }
            pkg = Deserialize<CSPkg>(buff);
            if (pkg != null)
            {
                return true;
            }
            LuaInterface.Debugger.LogWarning("Parse Data Fail!!!");
            return false;
        }
    }
}
