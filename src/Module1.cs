using System;
using System.Runtime.InteropServices;

namespace MegamicrosACQ256
{
	/// <summary>
	/// The program's native layer: libusb-1.0 with its own C signatures, the C runtime's file
	/// calls for the recording, and the allocator of the static constructor.
	/// </summary>
	public static class Module1
	{
		// libusb_transfer.status values that the transfer callback tells apart.
		public const int LIBUSB_TRANSFER_COMPLETED = 0;

		public const int LIBUSB_TRANSFER_TIMED_OUT = 2;

		public const int LIBUSB_TRANSFER_CANCELLED = 3;

		public const byte LIBUSB_TRANSFER_TYPE_BULK = 2;

		// The context is a libusb_context**: 0 asks for the default context.
		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public static extern int libusb_init(nint ctx);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public static extern void libusb_exit(nint ctx);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern void libusb_set_debug(void* ctx, int level);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern libusb_device_handle* libusb_open_device_with_vid_pid(void* ctx, ushort vendor_id, ushort product_id);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern int libusb_claim_interface(libusb_device_handle* dev_handle, int interface_number);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern int libusb_release_interface(libusb_device_handle* dev_handle, int interface_number);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern void libusb_close(libusb_device_handle* dev_handle);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern int libusb_control_transfer(libusb_device_handle* dev_handle, byte request_type, byte bRequest, ushort wValue, ushort wIndex, byte* data, ushort wLength, uint timeout);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern libusb_transfer* libusb_alloc_transfer(int iso_packets);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern int libusb_submit_transfer(libusb_transfer* transfer);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern int libusb_cancel_transfer(libusb_transfer* transfer);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern void libusb_free_transfer(libusb_transfer* transfer);

		[DllImport("libusb-1.0", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern int libusb_handle_events_timeout(void* ctx, timeval* tv);

		// The recording goes through the C runtime's FILE, as Filep holds it. Mono maps "msvcrt"
		// to the C library.
		[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern _iobuf* fopen(string filename, string mode);

		[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern nuint fwrite(void* ptr, nuint size, nuint count, _iobuf* stream);

		[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl)]
		public unsafe static extern int fclose(_iobuf* stream);

		/// <summary>
		/// Unmanaged memory of the given size in bytes, zeroed, kept for the life of the process.
		/// </summary>
		public unsafe static void* fa(uint bytes)
		{
			byte* p = (byte*)Marshal.AllocHGlobal((int)bytes);
			for (uint i = 0; i < bytes; i++)
			{
				p[i] = 0;
			}
			return p;
		}
	}

	/// <summary>libusb's device handle: opaque, only pointers to it are used.</summary>
	public struct libusb_device_handle
	{
	}

	/// <summary>The C runtime's FILE: opaque here, only pointers to it are used.</summary>
	public struct _iobuf
	{
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public unsafe delegate void libusb_transfer_cb_fn(libusb_transfer* transfer);

	/// <summary>libusb's struct libusb_transfer, field for field (no iso packets are used).</summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct libusb_transfer
	{
		public libusb_device_handle* dev_handle;

		public byte flags;

		public byte endpoint;

		public byte type;

		public uint timeout;

		public int status;

		public int length;

		public int actual_length;

		public IntPtr callback;

		public IntPtr user_data;

		public byte* buffer;

		public int num_iso_packets;
	}

	/// <summary>struct timeval of the C library: two longs, 64 bits each on Linux x64.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct timeval
	{
		public nint tv_sec;

		public nint tv_usec;
	}
}
