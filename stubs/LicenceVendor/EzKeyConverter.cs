// Stands in for the licence vendor's key decoding: it refuses every input, so no licence is ever read.
using System.IO;

namespace CalvoMex.DRM
{
    public static class EzKeyConverter
    {
        /// <summary>
        /// Decodes the vendor's encrypted licence text; this stand-in has no vendor keys and refuses it.
        /// </summary>
        public static EzKeyData EncryptedString2KeyData(string encrypted)
        {
            throw new InvalidDataException("The license could not be read.");
        }
    }
}
