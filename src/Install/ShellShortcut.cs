using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Install
{
    /// <summary>
    /// A Windows shell link (.lnk) file, written in the MS-SHLLINK format
    /// </summary>
    public class ShellShortcut
    {
        private const int HasLinkInfo = 0x02;
        private const int HasName = 0x04;
        private const int HasWorkingDir = 0x10;
        private const int HasIconLocation = 0x40;
        private const int IsUnicode = 0x80;

        private static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");

        private readonly string _linkPath;

        public ShellShortcut(string linkPath)
        {
            _linkPath = linkPath;
        }

        public string WorkingDirectory { get; set; }
        public string Path { get; set; }
        public string Description { get; set; }
        public string IconPath { get; set; }
        public int IconIndex { get; set; }
        public ProcessWindowStyle WindowStyle { get; set; }

        /// <summary>
        /// Writes the link file
        /// </summary>
        public void Save()
        {
            int flags = HasLinkInfo | IsUnicode;
            if (!string.IsNullOrEmpty(Description)) flags |= HasName;
            if (!string.IsNullOrEmpty(WorkingDirectory)) flags |= HasWorkingDir;
            if (!string.IsNullOrEmpty(IconPath)) flags |= HasIconLocation;

            using (BinaryWriter writer = new BinaryWriter(new FileStream(_linkPath, FileMode.Create), Encoding.Unicode))
            {
                // ShellLinkHeader
                writer.Write(0x4C);
                writer.Write(LinkClsid.ToByteArray());
                writer.Write(flags);
                writer.Write(0);                // file attributes
                writer.Write(new byte[24]);     // creation, access and write times
                writer.Write(0);                // file size
                writer.Write(IconIndex);
                writer.Write(ShowCommand());
                writer.Write(new byte[12]);     // hot key and reserved fields

                WriteLinkInfo(writer);

                // StringData, in the order the format gives
                if ((flags & HasName) != 0) WriteString(writer, Description);
                if ((flags & HasWorkingDir) != 0) WriteString(writer, WorkingDirectory);
                if ((flags & HasIconLocation) != 0) WriteString(writer, IconPath);

                // TerminalBlock
                writer.Write(0);
            }
        }

        private int ShowCommand()
        {
            switch (WindowStyle)
            {
                case ProcessWindowStyle.Maximized: return 3;   // SW_SHOWMAXIMIZED
                case ProcessWindowStyle.Minimized: return 7;   // SW_SHOWMINNOACTIVE
                default: return 1;                             // SW_SHOWNORMAL
            }
        }

        /// <summary>
        /// LinkInfo with a volume ID and the target as local base path, in ANSI and in Unicode
        /// </summary>
        private void WriteLinkInfo(BinaryWriter writer)
        {
            const int headerSize = 0x24;
            const int volumeIdSize = 0x11;
            byte[] ansiPath = Encoding.ASCII.GetBytes(Path + "\0");
            byte[] unicodePath = Encoding.Unicode.GetBytes(Path + "\0");

            int localBasePathOffset = headerSize + volumeIdSize;
            int commonPathSuffixOffset = localBasePathOffset + ansiPath.Length;
            int localBasePathOffsetUnicode = commonPathSuffixOffset + 1;
            int commonPathSuffixOffsetUnicode = localBasePathOffsetUnicode + unicodePath.Length;
            int size = commonPathSuffixOffsetUnicode + 2;

            writer.Write(size);
            writer.Write(headerSize);
            writer.Write(0x01);             // VolumeIDAndLocalBasePath
            writer.Write(headerSize);       // volume ID offset
            writer.Write(localBasePathOffset);
            writer.Write(0);                // no common network relative link
            writer.Write(commonPathSuffixOffset);
            writer.Write(localBasePathOffsetUnicode);
            writer.Write(commonPathSuffixOffsetUnicode);

            // VolumeID: a fixed drive with an empty label
            writer.Write(volumeIdSize);
            writer.Write(3);                // DRIVE_FIXED
            writer.Write(0);                // drive serial number
            writer.Write(0x10);             // volume label offset
            writer.Write((byte)0);

            writer.Write(ansiPath);
            writer.Write((byte)0);          // empty common path suffix
            writer.Write(unicodePath);
            writer.Write((short)0);
        }

        private static void WriteString(BinaryWriter writer, string value)
        {
            writer.Write((ushort)value.Length);
            writer.Write(Encoding.Unicode.GetBytes(value));
        }
    }
}
