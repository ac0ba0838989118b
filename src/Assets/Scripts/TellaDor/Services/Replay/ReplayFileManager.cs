/*
 * Opens a recording and reads its header. A file with the zipped extension is first decompressed
 * to a temporary copy. The whole file is then loaded into memory and its header is read: a
 * version, a tag check, nine strings, key/value parameters, the frame time and the last frame
 * index. After construction the reader sits at the first object block. Callers loop on NextObject
 * until it returns false, read each object from the reader it hands out, then call Close.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TellaDor.Services.Replay
{
    public class ReplayFileManager
    {
        public const string ZippedExtension = ".smkrz";
        public const string EndTag = "@EF";
        /// <summary>
        /// Second int of every recording; any other value means the file is not a recording.
        /// </summary>
        private const int HeaderTag = -3;

        private readonly BinaryReader reader;

        public string Path { get; private set; }
        public int Version { get; private set; }
        public string Date { get; private set; }
        public string Time { get; private set; }
        public string StudentName { get; private set; }
        public string Scenario { get; private set; }
        public string VehicleType { get; private set; }
        public string TemplateId { get; private set; }
        public string ExerciseId { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        /// <summary>
        /// A key repeated in the header keeps its later value.
        /// </summary>
        public Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>();
        public float DeltaTime { get; private set; }
        public int LastIndex { get; private set; }

        public ReplaySessionInfo Session { get; private set; }
        public event System.Action OnSessionInfoLoaded;

        public static bool Exists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        public ReplayFileManager(string path)
        {
            Path = path;
            if (path.EndsWith(ZippedExtension))
            {
                // The plain copy's name drops the last character, so "x.smkrz" decompresses to
                // "x.smkr" beside it.
                string plain = path.Substring(0, path.Length - 1);
                // Any result other than 1 counts as failure; the output path is deleted before
                // throwing.
                if (lzma.LzmaUtilDecode(path, plain) != 1)
                {
                    File.Delete(plain);
                    throw new InvalidDataException("The recording [" + path + "] could not be decompressed");
                }
                path = plain;
            }

            // Reading everything into memory lets the temporary decompressed copy be deleted at
            // once; strings are length-prefixed ASCII.
            reader = new BinaryReader(new MemoryStream(File.ReadAllBytes(path)), Encoding.ASCII);
            // Path still holds the caller's path, so a difference means path now names the
            // decompressed copy.
            if (path != Path)
            {
                File.Delete(path);
            }
            Version = reader.ReadInt32();
            if (reader.ReadInt32() != HeaderTag)
            {
                throw new InvalidDataException("[" + Path + "] is not a recording");
            }
            Date = reader.ReadString();
            Time = reader.ReadString();
            StudentName = reader.ReadString();
            Scenario = reader.ReadString();
            VehicleType = reader.ReadString();
            TemplateId = reader.ReadString();
            ExerciseId = reader.ReadString();
            Title = reader.ReadString();
            Description = reader.ReadString();
            // The count is 16-bit; zero or a negative count reads no pairs.
            for (short count = reader.ReadInt16(); count > 0; count--)
            {
                Parameters[reader.ReadString()] = reader.ReadString();
            }
            DeltaTime = reader.ReadSingle();
            // LastIndex is the final frame's index, so a recording holds LastIndex + 1 frames.
            LastIndex = reader.ReadInt32();
            Session = new ReplaySessionInfo { Vehicle = VehicleType };
            OnSessionInfoLoaded?.Invoke();
        }

        /// <summary>
        /// Reads the next tag from the shared reader: the end tag returns false, the object tag
        /// returns true, and any other string throws. objectReader is the file's own reader
        /// positioned at the object's fields, so the caller must read the whole object before
        /// calling again.
        /// </summary>
        public bool NextObject(out BinaryReader objectReader)
        {
            string tag = reader.ReadString();
            objectReader = reader;
            if (tag == EndTag)
            {
                return false;
            }
            if (tag != ReplayRecordController.ObjectTag)
            {
                throw new InvalidDataException("[" + Path + "] has [" + tag + "] where an object or its end should be");
            }
            return true;
        }

        public void Close()
        {
            reader.Close();
        }
    }
}
