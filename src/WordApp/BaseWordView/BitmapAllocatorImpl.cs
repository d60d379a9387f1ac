/*
 * Backs the engine's bitmaps with anonymous shared memory. allocateBitmap creates a read/write
 * section with 4 bytes per pixel and returns a GCHandle pointer to an OSBitmap record, and each
 * other method turns that pointer back into the record. Callers lock to get a mapped pixel
 * pointer, write, then unlock, which unmaps the view and invalidates the rect. freeBitmap closes
 * the section and releases the handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using quarefen.wordbe;
using DataObject = System.Windows.DataObject;
using Cursors = System.Windows.Input.Cursors;

namespace WordApp.BaseWordView
{
    public class BitmapAllocatorImpl : IOSBitmapAllocator
    {
        static IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        const uint FILE_MAP_ALL_ACCESS = 0xF001F;
        const uint PAGE_READWRITE = 0x04;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpFileMappingAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool UnmapViewOfFile(IntPtr baseAddress);

        /// <summary>
        /// Sizes are raised to at least 1, so the section is never zero bytes. For example, 100 x
        /// 50 gives rowBytes 400 and 20000 bytes, while 0 x -3 becomes 1 x 1, which is 4 bytes.
        /// </summary>
        public override IntPtr allocateBitmap(int width, int height, int flags)
        {
            if (width <= 0)
            {
                width = 1;
            }

            if (height <= 0)
            {
                height = 1;
            }

            uint rowBytes = ((uint)width) * 4;
            uint sizeInBytes = ((uint)height) * rowBytes;
            // With INVALID_HANDLE_VALUE as the file, the section is backed by the system paging
            // file. The high size word is 0, so the whole size must fit in the 32-bit low word.
            IntPtr pixelsHandle = CreateFileMapping(INVALID_HANDLE_VALUE, IntPtr.Zero, PAGE_READWRITE, 0, sizeInBytes, null);
            OSBitmap result = new OSBitmap();
            result.PixelsHandle = pixelsHandle;
            result.SizeInBytes = sizeInBytes;
            result.RowBytes = rowBytes;
            result.Width = width;
            result.Height = height;

            // The returned value is the GCHandle pointer, not the pixel address. The handle keeps
            // the OSBitmap alive while only native code holds it, until freeBitmap frees it.
            GCHandle bitmap = GCHandle.Alloc(result);
            return GCHandle.ToIntPtr(bitmap);
        }

        public override void freeBitmap(IntPtr bitmap)
        {
            GCHandle bitmapPointer = GCHandle.FromIntPtr(bitmap);
            OSBitmap OSBitmap = bitmapPointer.Target as OSBitmap;
            CloseHandle(OSBitmap.PixelsHandle);
            bitmapPointer.Free();
        }

        public override int getBitmapRowBytes(IntPtr bitmap)
        {
            return (int)getBmp(bitmap).RowBytes;
        }

        public override IntPtr lockPixels(IntPtr bitmap)
        {
            OSBitmap OSBitmap = getBmp(bitmap);
            // Each lock maps the whole section from offset 0 and stores the view so that
            // unlockPixels can unmap that same address.
            OSBitmap.MappedPointer = MapViewOfFile(OSBitmap.PixelsHandle, FILE_MAP_ALL_ACCESS, 0, 0, OSBitmap.SizeInBytes);
            return OSBitmap.MappedPointer;
        }

        public override void unlockPixels(IntPtr bitmap, Rect rect)
        {
            OSBitmap OSBitmap = getBmp(bitmap);
            UnmapViewOfFile(OSBitmap.MappedPointer);
            OSBitmap.MappedPointer = IntPtr.Zero;
            OSBitmap.Invalidate(rect);
        }

        public OSBitmap getBmp(IntPtr bitmap)
        {
            GCHandle osBitmapHandle = GCHandle.FromIntPtr(bitmap);
            return osBitmapHandle.Target as OSBitmap;
        }
    }
}
