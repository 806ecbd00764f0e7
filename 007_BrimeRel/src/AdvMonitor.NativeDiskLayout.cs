/*
 * Declares managed mirrors of the Windows drive-layout and volume-extent structures so native disk
 * queries can be marshalled into them, plus a string-only DiskInfo holder. The explicit offsets
 * reproduce native alignment: union members share one offset, and a 64-bit field that follows a
 * 4-byte field is pushed out to the next 8-byte boundary. PartitionStyle tells which of the
 * overlapping Mbr or Gpt views holds meaningful data, both for the whole drive and for each
 * partition entry.
 */
using System;
using System.Security.Permissions;
using BriveDorOffline;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Management;
using BriveDorWatcher;

namespace BrimeRel
{
    partial class AdvMonitor
    {
        #region P/Invoke

        private partial class Native
        {
            #region Structs

            [StructLayout(LayoutKind.Explicit)]
            public struct DRIVE_LAYOUT_INFORMATION_EX
            {
                [FieldOffset(0)]
                public PARTITION_STYLE PartitionStyle;

                [FieldOffset(4)]
                public UInt32 PartitionCount;

                /// <summary>
                /// Mbr and Gpt overlap at offset 8, and only the view matching PartitionStyle
                /// carries meaningful data.
                /// </summary>
                [FieldOffset(8)]
                public DRIVE_LAYOUT_INFORMATION_MBR Mbr;

                [FieldOffset(8)]
                public DRIVE_LAYOUT_INFORMATION_GPT Gpt;

                /// <summary>
                /// 48 is 8 plus the padded size of the GPT view: 16 + 8 + 8 + 4 = 36, rounded up to
                /// 40. Only one entry is declared, so this field maps just the first partition of
                /// the native array.
                /// </summary>
                [FieldOffset(48)]
                public PARTITION_INFORMATION_EX PartitionEntry;
            }

            [StructLayout(LayoutKind.Explicit)]
            public struct DRIVE_LAYOUT_INFORMATION_GPT
            {
                [FieldOffset(0)]
                public Guid DiskId;

                [FieldOffset(16)]
                public Int64 StartingUsableOffset;

                [FieldOffset(24)]
                public Int64 UsableLength;

                [FieldOffset(32)]
                public UInt32 MaxPartitionCount;
            }

            [StructLayout(LayoutKind.Explicit)]
            public struct DRIVE_LAYOUT_INFORMATION_MBR
            {
                [FieldOffset(0)]
                public UInt32 Signature;
            }

            [StructLayout(LayoutKind.Explicit)]
            public struct PARTITION_INFORMATION_EX
            {
                [FieldOffset(0)]
                public PARTITION_STYLE PartitionStyle;

                /// <summary>
                /// Offset 8 rather than 4 because the 64-bit value is aligned after the 4-byte
                /// style field.
                /// </summary>
                [FieldOffset(8)]
                public Int64 StartingOffset;

                [FieldOffset(16)]
                public Int64 PartitionLength;

                [FieldOffset(24)]
                public UInt32 PartitionNumber;

                /// <summary>
                /// Marshalled as a single byte to match the native one-byte boolean rather than the
                /// 4-byte default.
                /// </summary>
                [FieldOffset(28), MarshalAs(UnmanagedType.I1)]
                public Boolean RewritePartition;

                // { union of...

                [FieldOffset(32)]
                public PARTITION_INFORMATION_MBR Mbr;

                /// <summary>
                /// Shares offset 32 with Mbr, so only the view matching PartitionStyle is valid.
                /// </summary>
                [FieldOffset(32)]
                public PARTITION_INFORMATION_GPT Gpt;

                // }
            }

            // csharpier-ignore
            [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode)]
            public struct PARTITION_INFORMATION_GPT
            {
                [FieldOffset(0)]
                public Guid PartitionType;

                [FieldOffset(16)]
                public Guid PartitionId;

                [FieldOffset(32)]
                public ulong Attributes;

                /// <summary>
                /// Inline buffer of 36 UTF-16 characters, which is 72 bytes because the struct's
                /// CharSet is Unicode.
                /// </summary>
                [FieldOffset(40), MarshalAs(UnmanagedType.ByValTStr, SizeConst = 36)]
                public String Name;
            }

            [StructLayout(LayoutKind.Explicit)]
            public struct PARTITION_INFORMATION_MBR
            {
                public const byte PARTITION_ENTRY_UNUSED = 0x00;
                public const byte PARTITION_FAT_12 = 0x01;
                public const byte PARTITION_FAT_16 = 0x04;
                public const byte PARTITION_EXTENDED = 0x05;
                public const byte PARTITION_IFS = 0x07;
                public const byte PARTITION_FAT32 = 0x0B;
                public const byte PARTITION_LDM = 0x42;
                public const byte PARTITION_NTFT = 0x80;
                public const byte PARTITION_VALID_NTFT = 0xC0;

                [FieldOffset(0), MarshalAs(UnmanagedType.U1)]
                public byte PartitionType;

                [FieldOffset(1), MarshalAs(UnmanagedType.I1)]
                public bool BootIndicator;

                [FieldOffset(2), MarshalAs(UnmanagedType.I1)]
                public bool RecognizedPartition;

                /// <summary>
                /// Offset 4 leaves one padding byte after the three one-byte fields.
                /// </summary>
                [FieldOffset(4)]
                public UInt32 HiddenSectors;
            }

            /// <summary>
            /// The uint backing type keeps the field 4 bytes wide, which the offsets of the
            /// containing structs rely on.
            /// </summary>
            public enum PARTITION_STYLE : uint
            {
                PARTITION_STYLE_MBR = 0x00,
                PARTITION_STYLE_GPT = 0x01,
                PARTITION_STYLE_RAW = 0x02
            }

            #endregion
        }

        /// <summary>
        /// Holds disk attributes only as strings, so numeric values must be formatted by whoever
        /// fills this and parsed by whoever reads it.
        /// </summary>
        public class DiskInfo
        {
            public String size { get; set; }
            public String physicalSectorSize { get; set; }
            public String bootFromdisk { get; set; }
            public String index { get; set; }

        }

        #endregion

        #region Structs

        /// <summary>
        /// Default sequential layout aligns StartingOffset to 8 bytes, so each extent occupies 24
        /// bytes.
        /// </summary>
        public struct DISK_EXTENT
        {
            public Int32 DiskNumber;
            public Int64 StartingOffset;
            public Int64 ExtentLength;
        }

        public struct VOLUME_DISK_EXTENTS
        {
            /// <summary>
            /// Only the first NumberOfExtents entries of Extents are meaningful.
            /// </summary>
            public UInt32 NumberOfExtents;
            
            // The size of the array depends on the target device; just pick something that works:
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public DISK_EXTENT[] Extents;
        }

        #endregion
    }
}
