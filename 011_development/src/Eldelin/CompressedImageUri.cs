using System;
using System.IO;
using System.Text;

namespace Eldelin {
    // We use this heavily in the UI as a key, which means that it **MUST**
    // be in a consistent form **EVERY** time it is created.
    public class CompressedImageUri {
        private byte[] _data;

        /// <summary>
        /// A null path leaves _data null, so ToString returns null for this instance.
        /// </summary>
        public CompressedImageUri(string path) {
            if (path == null) { // ugh... so lame, should be an exception really (caller specified null, which is invalid)
                return;
            }
            try {
                // Throws for relative or malformed paths; the catch leaves _data null and the
                // whole-path fallback below applies.
                Uri uri = new Uri(path);
                using (MemoryStream ms = new MemoryStream()) {
                    SegmentType segmentType;
                    if (!string.IsNullOrWhiteSpace(uri.Scheme)) { // fold the protocol into the host eg zalsabex://albums
                        segmentType = WriteSegment(uri.Scheme + "://" + uri.Host, ms);
                    } else {
                        segmentType = WriteSegment(uri.Host, ms);
                    }
                    for (int i = 1; i < uri.Segments.Length; i++) { // Segments[0] is the root "/"
                        if (segmentType == SegmentType.Utf8Fallback) {
                            // If we fall down to UTF8 then there's no need for any delimiting. The UTF8 fallback always runs to the end of the data,
                            // and so we know the length.
                            ms.Write(Encoding.UTF8.GetBytes(uri.Segments[i]));
                        } else if (uri.Segments[i] != "/") { // Empty segment, nothing to write.
                            segmentType = WriteSegment(uri.Segments[i], ms);
                        }
                    }
                    _data = ms.ToArray();
                }
            } catch (Exception e) {
                Base.Log.WriteWarning("CompressedPath exception: {0}", e.ToString());
            }

            // The encoding is kept only if it decodes back to exactly the input. Uri
            // normalisation, uppercase hex or a missing trailing slash all cause a mismatch, and
            // then the raw UTF8 path is stored behind a 0 byte, so a given path always yields the
            // same bytes.
            if ((_data == null) || (ToString() != path)) {
                // We don't throw an exception, we just fall back to the overhead of the string if it can't be encoded.
                if (Base.Utils.IsDevEnvironment) {
                    Base.Log.WriteWarning($"ByteArrayCompressedImageUri mismatch, new: {(_data == null ? "<unencodable>" : ToString())}, old: {path}, bytes: {(_data == null ? "<unencodable>" : string.Join('-', _data))}");
                }
                byte[] encoded = Encoding.UTF8.GetBytes(path);
                _data = new byte[encoded.Length + 1];
                _data[0] = (byte)SegmentType.Utf8Fallback;
                Array.Copy(encoded, 0, _data, 1, encoded.Length);
            }
        }

        private SegmentType WriteSegment(string segment, MemoryStream ms) {
            SegmentType? segmentType = segment switch {
                "zalsabex://albums" => SegmentType.ZalsabexAlbums,
                "zalsabex://artists" => SegmentType.ZalsabexArtists,
                "photo/" => SegmentType.Photo,
                "avatar/" => SegmentType.Avatar,
                "cover/" => SegmentType.Cover,
                "__ZALSABEX_IMAGE_SIZE__.jpg" => SegmentType.ZalsabexImageSizeJpg,
                _ => null,
            };
            if (segmentType != null) {
                ms.WriteByte((byte)segmentType);
                return (SegmentType)segmentType;
            }
            // Stays null when the segment is not valid hex, including odd-length text.
            byte[] segmentByteArray = null;
            try {
                segmentByteArray = Convert.FromHexString(segment.TrimEnd('/'));
            } catch (FormatException) { // this means it's not hex (we allow a trailing delimiter for convenience)
            }
            // The length must fit in the lower 7 bits under the flag bit. Example: "ab12/" becomes
            // 0x82, 0xAB, 0x12.
            if ((segmentByteArray != null) && (segmentByteArray.Length <= 127)) {
                ms.WriteByte((byte)((int)SegmentType.ByteArray | segmentByteArray.Length));
                ms.Write(segmentByteArray);
                return SegmentType.ByteArray;
            }

            // UTF8 fallback - written as UTF8 string
            if (Base.Utils.IsDevEnvironment) {
                Base.Log.WriteDebug("WriteSegment, UTF8 fallback, segment: " + segment);
            }
            // No length is written; the decoder reads this to the end of the data, so only raw
            // UTF8 may follow.
            ms.WriteByte((byte)SegmentType.Utf8Fallback);
            ms.Write(Encoding.UTF8.GetBytes(segment));
            return SegmentType.Utf8Fallback;
        }

        // Hoping this doesn't create too much more load... But it's a bit simpler.
        public override string ToString() {
            if (_data == null) {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _data.Length;) {
                SegmentType segmentType = (SegmentType)_data[i++];
                // Known tokens 1 to 6 leave the high bit clear, so only a set high bit means a
                // length-prefixed byte array.
                if ((segmentType & SegmentType.ByteArray) != 0) {
                    // Example: header 0x85 gives a length of 5.
                    int length = ((byte)(segmentType) & ~(byte)SegmentType.ByteArray);
                    sb.Append(Convert.ToHexStringLower(_data, i, length));
                    sb.Append('/'); // important for the next segment in the sequence if there is one
                    i += length;
                } else if (segmentType == SegmentType.ZalsabexAlbums) {
                    sb.Append("zalsabex://albums/");
                } else if (segmentType == SegmentType.ZalsabexArtists) {
                    sb.Append("zalsabex://artists/");
                } else if (segmentType == SegmentType.Photo) {
                    sb.Append("photo/");
                } else if (segmentType == SegmentType.Avatar) {
                    sb.Append("avatar/");
                } else if (segmentType == SegmentType.Cover) {
                    sb.Append("cover/");
                } else if (segmentType == SegmentType.ZalsabexImageSizeJpg) {
                    sb.Append("__ZALSABEX_IMAGE_SIZE__.jpg");
                } else if (segmentType == SegmentType.Utf8Fallback) {
                    sb.Append(Encoding.UTF8.GetString(_data, i, _data.Length - i));
                    i = _data.Length; // it's always the last one
                }
            }
            return sb.ToString();
        }

        // Stored as a single byte.
        private enum SegmentType : byte {
            /// <summary>
            /// These byte values are the encoding itself; renumbering changes every key, and a new
            /// token must stay below 128.
            /// </summary>
            Utf8Fallback = 0,
            ZalsabexAlbums = 1,
            ZalsabexArtists = 2,
            Photo = 3,
            Avatar = 4,
            Cover = 5,
            ZalsabexImageSizeJpg = 6,

            // If it's a byte array: The lower 7 bits of the byte hold the length of the byte array (max 127). The high bit is set to indicate it's a byte array.
            ByteArray = (byte)0b1000_0000,
        }
    }
}
