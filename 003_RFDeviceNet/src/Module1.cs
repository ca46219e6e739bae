/*
 * Provides the C# helpers that back this module's native-style structures, which are all read and
 * written through raw pointer offsets. Character copy helpers feed a small-buffer string type. The
 * narrow and wide strings share one layout: size at offset 20, capacity at 24 and allocator at 28.
 * Offset 4 holds either the characters themselves or a heap pointer, and the capacity decides
 * which. Device classes use two patterns: assignment methods call their base assignment first and
 * then copy their own fields, and deleting destructors destroy and then optionally free. Module
 * start-up runs through InitializeLanguageSupport, which adds to DefaultDomainRefCount;
 * DomainUnload or Cleanup lowers it again and runs UninitializeDefaultDomain when it reaches zero.
 */
#define DEBUG
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using CrtImplementationDetails;
using std;

internal partial class Module1
{
	/// <summary>
	/// Copies _Rhs into self through __ExceptionPtrCopy and returns self, so assignments can be
	/// chained.
	/// </summary>
	[SpecialName]
	internal static unsafe _Exception_ptr* AssignExceptionPtr(_Exception_ptr* self, _Exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy((void*)self, (void*)_Rhs);
		return self;
	}

	/// <summary>
	/// Placement form that allocates no memory: the caller's _Where comes back unchanged and size
	/// is not used.
	/// </summary>
	internal static unsafe void* @new(uint size, void* _Where)
	{
		void* result = _Where;
		return result;
	}

	/// <summary>
	/// Matching placement release, which has nothing to free because the placement form never
	/// allocated anything.
	/// </summary>
	internal static unsafe void delete(void* pointer, void* place)
	{
	}

	/// <summary>
	/// _N counts 16-bit chars, so the byte count passed to memcpy is _N * 2; for example, 5 chars
	/// copy 10 bytes. The ranges must not overlap, and wmemmove below is the one for overlapping
	/// ranges.
	/// </summary>
	internal static unsafe char* wmemcpy(char* _S1, char* _S2, uint _N)
	{
		char* result = (char*)memcpy((void*)_S1, (void*)_S2, _N * 2u);
		return result;
	}

	/// <summary>
	/// Uses the same scaling as wmemcpy but goes through memmove, so source and destination may
	/// overlap, as they do when erase shifts a tail left.
	/// </summary>
	internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
	{
		char* result = (char*)memmove((void*)_S1, (void*)_S2, _N * 2u);
		return result;
	}

	internal static unsafe uint WideCharLength(char* _First)
	{
		uint result = wcslen(_First);
		return result;
	}

	internal static unsafe char* WideCharCopy(char* _First1, char* _First2, uint _Count)
	{
		char* result = wmemcpy(_First1, _First2, _Count);
		return result;
	}

	internal static unsafe char* WideCharMove(char* _First1, char* _First2, uint _Count)
	{
		char* result = wmemmove(_First1, _First2, _Count);
		return result;
	}

	/// <summary>
	/// Copies exactly one 16-bit unit from _Right to _Left.
	/// </summary>
	internal static unsafe void WideCharAssign(char* _Left, char* _Right)
	{
		*(ushort*)_Left = *(ushort*)_Right;
	}

	internal static unsafe uint CharLength(sbyte* _First)
	{
		uint result = strlen(_First);
		return result;
	}

	internal static unsafe sbyte* CharCopy(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		sbyte* result = (sbyte*)memcpy((void*)_First1, (void*)_First2, _Count);
		return result;
	}

	internal static unsafe sbyte* CharMove(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		sbyte* result = (sbyte*)memmove((void*)_First1, (void*)_First2, _Count);
		return result;
	}

	internal static unsafe void CharAssign(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Zeroes both 4-byte fields of the proxy, at offsets 0 and 4.
	/// </summary>
	internal static unsafe _Container_proxy* ContainerProxyConstruct(_Container_proxy* self)
	{
		*(int*)self = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	/// <summary>
	/// self's two fields are zeroed before IteratorBaseAssign runs, so the copy starts from zero rather than from
	/// _Right's values.
	/// </summary>
	[SpecialName]
	internal static unsafe _Iterator_base12* IteratorBaseCopyConstruct(_Iterator_base12* self, _Iterator_base12* _Right)
	{
		*(int*)self = 0;
		*(int*)((long)self + 4L) = 0;
		IteratorBaseAssign(self, _Right);
		return self;
	}

	[SpecialName]
	internal static unsafe empty_base* AssignEmptyBase(empty_base* self, empty_base* other)
	{
		return self;
	}

	/// <summary>
	/// The exception destructors form a chain: IosFailureDestruct calls SystemErrorDestruct, which
	/// calls this method, which reaches ExceptionDestruct. Each step only casts self to its base
	/// type.
	/// </summary>
	internal static unsafe void RuntimeErrorDestruct(runtime_error* self)
	{
		ExceptionDestruct((exception*)self);
	}

	/// <summary>
	/// Copies the 4-byte value at offset 0 from _Right and then passes it to LocaleImplAddRef, so
	/// the copy and _Right refer to the same value afterwards.
	/// </summary>
	[SpecialName]
	internal static unsafe locale* LocaleCopyConstruct(locale* self, locale* _Right)
	{
		*(int*)self = *(int*)_Right;
		LocaleImplAddRef(*(int*)self);
		return self;
	}

	internal static unsafe void SystemErrorDestruct(system_error* self)
	{
		RuntimeErrorDestruct((runtime_error*)self);
	}

	internal static unsafe void IosFailureDestruct(ios_base.failure* self)
	{
		SystemErrorDestruct((system_error*)self);
	}

	/// <summary>
	/// Copies only the 4-byte field at offset 4 and leaves offset 0 of self untouched. Derived
	/// assignments such as EthernetDeviceAssign call this first and then copy their own fields.
	/// </summary>
	internal static unsafe RFDevice.RFDeviceObject* DeviceObjectAssign(RFDevice.RFDeviceObject* self, RFDevice.RFDeviceObject* other)
	{
		*(int*)((long)self + 4L) = *(int*)((long)other + 4L);
		RFDevice.RFDeviceObject* result = self;
		return result;
	}

	/// <summary>
	/// Runs the destructor, then frees the memory only when bit 0 of flags is set: flags 1 destroys
	/// and frees, while flags 0 only destroys. self is returned in both cases. Every
	/// DeletingDestruct method below follows this same pattern for its own type.
	/// </summary>
	internal static unsafe void* DeviceObjectDeletingDestruct(RFDevice.RFDeviceObject* self, uint flags)
	{
		Destruct_RFDeviceObject(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}

	internal static unsafe void* SerialDeviceDeletingDestruct(RFDevice.RFSerialDevice* self, uint flags)
	{
		Destruct_RFSerialDevice(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}

	internal static unsafe void* RF60xDeviceDeletingDestruct(RFDevice.RF60xDevice* self, uint flags)
	{
		Destruct_RF60xDevice(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}

	/// <summary>
	/// Assignment runs down the chain RF603DeviceAssign, RF605DeviceAssign, RF60xDeviceAssign, each
	/// step casting self and other to its base type. No step here copies any fields of its own.
	/// </summary>
	internal static unsafe RFDevice.RF605Device* RF605DeviceAssign(RFDevice.RF605Device* self, RFDevice.RF605Device* other)
	{
		RF60xDeviceAssign((RFDevice.RF60xDevice*)self, (RFDevice.RF60xDevice*)other);
		RFDevice.RF605Device* result = self;
		return result;
	}

	internal static unsafe void* RF605DeviceDeletingDestruct(RFDevice.RF605Device* self, uint flags)
	{
		Destruct_RF605Device(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}

	internal static unsafe RFDevice.RF603Device* RF603DeviceAssign(RFDevice.RF603Device* self, RFDevice.RF603Device* other)
	{
		RF605DeviceAssign((RFDevice.RF605Device*)self, (RFDevice.RF605Device*)other);
		RFDevice.RF603Device* result = self;
		return result;
	}

	internal static unsafe void* RF603DeviceDeletingDestruct(RFDevice.RF603Device* self, uint flags)
	{
		Destruct_RF603Device(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}

	/// <summary>
	/// Makes an ANSI copy of source in unmanaged memory, assigns it into os through
	/// AssignNarrowString, and then frees the temporary buffer. The free comes after the assignment
	/// returns, so the buffer stays valid while os reads from it.
	/// </summary>
	internal static unsafe void MarshalString(string source, basic_string_char* os)
	{
		IntPtr intPtr = Marshal.StringToHGlobalAnsi(source);
		sbyte* chars = (sbyte*)intPtr.ToPointer();
		AssignNarrowString(os, chars);
		System.IntPtr buffer = new System.IntPtr((void*)chars);
		Marshal.FreeHGlobal(buffer);
	}

	/// <summary>
	/// Does the same as the narrow form, but with a UTF-16 copy and AssignWideString.
	/// </summary>
	internal static unsafe void MarshalString(string source, basic_string_wchar* os)
	{
		IntPtr intPtr = Marshal.StringToHGlobalUni(source);
		char* chars = (char*)intPtr.ToPointer();
		AssignWideString(os, chars);
		System.IntPtr buffer = new System.IntPtr((void*)chars);
		Marshal.FreeHGlobal(buffer);
	}

	internal static unsafe basic_string_char* AssignNarrowString(basic_string_char* self, sbyte* _Ptr)
	{
		basic_string_char* result = NarrowStringAssignPtr(self, _Ptr);
		return result;
	}

	internal static unsafe basic_string_wchar* AssignWideString(basic_string_wchar* self, char* _Ptr)
	{
		basic_string_wchar* result = WideStringAssignPtr(self, _Ptr);
		return result;
	}

	/// <summary>
	/// The iterator destructors chain down to IteratorBaseDestruct by casting self at each level.
	/// </summary>
	internal static unsafe void StringIteratorDestruct(string_iterator* self)
	{
		StringConstIteratorDestruct((string_const_iterator*)self);
	}

	[SpecialName]
	internal static unsafe string_const_iterator* StringConstIteratorCopyConstruct(string_const_iterator* self, string_const_iterator* other)
	{
		IteratorBaseCopyConstruct((_Iterator_base12*)self, (_Iterator_base12*)other);
		return self;
	}

	internal static unsafe void StringConstIteratorDestruct(string_const_iterator* self)
	{
		IteratorBaseDestruct((_Iterator_base12*)self);
	}

	/// <summary>
	/// Narrow strings keep their size at offset 20, their capacity at 24 and their allocator at 28.
	/// Offset 4 holds the characters inline while the capacity is below 16, and holds a heap
	/// pointer once the capacity reaches 16.
	/// </summary>
	internal static unsafe uint NarrowStringSize(basic_string_char* self)
	{
		uint result = (uint)(*(int*)((long)self + 20L));
		return result;
	}

	/// <summary>
	/// Returns the string to inline mode. If _Built is set and the capacity shows a heap buffer,
	/// the first _Newsize chars are copied from the heap into the inline area at offset 4, and the
	/// heap block of capacity + 1 chars is released. For example, capacity 31 with _Newsize 5
	/// copies 5 chars inline and frees 32. In every case the capacity ends at 15 and the size at
	/// _Newsize.
	/// </summary>
	internal static unsafe void NarrowStringTidy(basic_string_char* self, [MarshalAs(UnmanagedType.U1)] bool _Built, uint _Newsize)
	{
		if (_Built)
		{
			if (16u <= (uint)(*(int*)((long)self + 24L)))
			{
				// The heap pointer has to be read before CharCopy overwrites offset 4 with inline
				// characters.
				sbyte* buffer = (sbyte*)*(int*)((long)self + 4L);
				if (0u < _Newsize)
				{
					CharCopy((sbyte*)((long)self + 4L), buffer, _Newsize);
				}
				CharAllocatorDeallocate((allocator_char*)((long)self + 28L), buffer, (uint)(*(int*)((long)self + 24L) + 1));
			}
		}
		*(int*)((long)self + 24L) = 15;
		NarrowStringSetSize(self, _Newsize);
	}

	/// <summary>
	/// Picks the heap pointer stored at offset 4 when the capacity is 16 or more, and otherwise the
	/// address of offset 4 itself. NarrowStringPtr makes the same choice for writing.
	/// </summary>
	internal static unsafe sbyte* NarrowStringConstPtr(basic_string_char* self)
	{
		long address;
		if (16u <= (uint)(*(int*)((long)self + 24L)))
		{
			address = *(int*)((long)self + 4L);
		}
		else
		{
			address = (long)self + 4L;
		}
		sbyte* result = (sbyte*)address;
		return result;
	}

	[SpecialName]
	internal static unsafe allocator_char* CharAllocatorAssign(allocator_char* self, allocator_char* other)
	{
		return self;
	}

	/// <summary>
	/// Copies up to _Count chars of _Right, starting at _Roff. An _Roff above _Right's size throws.
	/// _Count is clamped to what remains, so size 10, _Roff 4 and _Count 100 copy 6 chars.
	/// </summary>
	internal static unsafe basic_string_wchar* WideStringAssign(basic_string_wchar* self, basic_string_wchar* _Right, uint _Roff, uint _Count)
	{
		if (WideStringSize(_Right) < _Roff)
		{
			WideStringThrowOutOfRange(self);
		}
		uint val = WideStringSize(_Right) - _Roff;
		if (_Count < val)
		{
			val = _Count;
		}
		// When self and _Right are the same string, nothing is copied: the part after the range is
		// erased first, then the first _Roff chars, which leaves exactly the selected range.
		// Erasing the head first would shift the positions that the tail erase relies on.
		if ((long)self == (long)_Right)
		{
			WideStringErase(self, _Roff + val, WideStringNpos);
			WideStringErase(self, 0u, _Roff);
		}
		else if (WideStringGrow(self, val, false))
		{
			// Copying happens only when WideStringGrow returns true, which it does only for a
			// nonzero length, so an empty range just leaves size 0.
			WideCharCopy(WideStringPtr(self), (char*)((long)WideStringConstPtr(_Right) + (int)(_Roff * 2u)), val);
			WideStringSetSize(self, val);
		}
		basic_string_wchar* result = self;
		return result;
	}

	/// <summary>
	/// Wide strings use the same offsets as narrow ones, but their inline area holds 8 chars. A
	/// capacity of 7 therefore means inline storage, and 8 or more means a heap pointer at offset
	/// 4.
	/// </summary>
	internal static unsafe uint WideStringSize(basic_string_wchar* self)
	{
		uint result = (uint)(*(int*)((long)self + 20L));
		return result;
	}

	/// <summary>
	/// Wide form of NarrowStringTidy: heap mode starts at capacity 8, and the inline capacity it
	/// restores is 7.
	/// </summary>
	internal static unsafe void WideStringTidy(basic_string_wchar* self, [MarshalAs(UnmanagedType.U1)] bool _Built, uint _Newsize)
	{
		if (_Built)
		{
			if (8u <= (uint)(*(int*)((long)self + 24L)))
			{
				char* buffer = (char*)*(int*)((long)self + 4L);
				if (0u < _Newsize)
				{
					WideCharCopy((char*)((long)self + 4L), buffer, _Newsize);
				}
				WideCharAllocatorDeallocate((allocator_wchar*)((long)self + 28L), buffer, (uint)(*(int*)((long)self + 24L) + 1));
			}
		}
		*(int*)((long)self + 24L) = 7;
		WideStringSetSize(self, _Newsize);
	}

	internal static unsafe char* WideStringConstPtr(basic_string_wchar* self)
	{
		long address;
		if (8u <= (uint)(*(int*)((long)self + 24L)))
		{
			address = *(int*)((long)self + 4L);
		}
		else
		{
			address = (long)self + 4L;
		}
		char* result = (char*)address;
		return result;
	}

	[SpecialName]
	internal static unsafe allocator_wchar* WideCharAllocatorAssign(allocator_wchar* self, allocator_wchar* other)
	{
		return self;
	}

	internal static unsafe sbyte* NarrowStringPtr(basic_string_char* self)
	{
		long address;
		if (16u <= (uint)(*(int*)((long)self + 24L)))
		{
			address = *(int*)((long)self + 4L);
		}
		else
		{
			address = (long)self + 4L;
		}
		sbyte* result = (sbyte*)address;
		return result;
	}

	internal static unsafe void CharAllocatorDeallocate(allocator_char* self, sbyte* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Removes _Count chars at _Off by moving the tail left. An _Off beyond the size throws, and
	/// _Count is clamped to size - _Off. For example, size 10, _Off 3 and _Count 4 move the 3 chars
	/// at 7..9 to 3..5 and set the size to 6. A count of 0 changes nothing.
	/// </summary>
	internal static unsafe basic_string_wchar* WideStringErase(basic_string_wchar* self, uint _Off, uint _Count)
	{
		if ((uint)(*(int*)((long)self + 20L)) < _Off)
		{
			WideStringThrowOutOfRange(self);
		}
		if ((uint)(*(int*)((long)self + 20L) - (int)_Off) < _Count)
		{
			_Count = (uint)(*(int*)((long)self + 20L)) - _Off;
		}
		basic_string_wchar* result;
		if (0u < _Count)
		{
			// Offsets are multiplied by 2 because these pointers are byte addresses and each char
			// takes 2 bytes.
			WideCharMove((char*)((long)WideStringPtr(self) + (int)(_Off * 2u)), (char*)((long)WideStringPtr(self) + (int)(_Off * 2u) + (int)(_Count * 2u)), (uint)(*(int*)((long)self + 20L)) - _Off - _Count);
			uint newSize = (uint)(*(int*)((long)self + 20L)) - _Count;
			WideStringSetSize(self, newSize);
		}
		result = self;
		return result;
	}

	/// <summary>
	/// Prepares room for _Newsize chars without copying any. A size above the capacity goes to WideStringReallocate
	/// together with the current size. With _Trim set and a size that fits inline, the string
	/// returns to the inline buffer keeping min(_Newsize, size) chars. A request for 0 only sets
	/// the size to 0 and keeps any heap block. Returns true only for a nonzero _Newsize, and the
	/// assign methods copy only then.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WideStringGrow(basic_string_wchar* self, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
	{
		if (WideStringMaxSize(self) < _Newsize)
		{
			// A length above WideStringMaxSize throws before anything is changed.
			WideStringThrowLengthError(self);
		}
		uint val;
		if ((uint)(*(int*)((long)self + 24L)) < _Newsize)
		{
			WideStringReallocate(self, _Newsize, (uint)(*(int*)((long)self + 20L)));
		}
		else if (_Trim && _Newsize < 8u)
		{
			if (_Newsize < (uint)(*(int*)((long)self + 20L)))
			{
				val = _Newsize;
			}
			else
			{
				val = (uint)(*(int*)((long)self + 20L));
			}
			WideStringTidy(self, true, val);
		}
		else if (_Newsize == 0u)
		{
			WideStringSetSize(self, 0u);
		}
		int num;
		if (0u < _Newsize)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	internal static unsafe char* WideStringPtr(basic_string_wchar* self)
	{
		long address;
		if (8u <= (uint)(*(int*)((long)self + 24L)))
		{
			address = *(int*)((long)self + 4L);
		}
		else
		{
			address = (long)self + 4L;
		}
		char* result = (char*)address;
		return result;
	}

	internal static unsafe void WideCharAllocatorDeallocate(allocator_wchar* self, char* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe void ProxyAllocatorDeallocate(allocator_container_proxy* self, _Container_proxy* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe _Container_proxy* ProxyAllocatorAllocate(allocator_container_proxy* self, uint _Count)
	{
		_Container_proxy* result = AllocateContainerProxies(_Count, 0);
		return result;
	}

	[SpecialName]
	internal static unsafe derived_string_iterator* StringIteratorCopyConstruct(derived_string_iterator* self, derived_string_iterator* other)
	{
		CopyConstructStringIterator((string_iterator*)self, (string_iterator*)other);
		return self;
	}

	/// <summary>
	/// Narrow form of WideStringAssign, using byte-sized chars so that _Roff is added to the
	/// pointer without scaling.
	/// </summary>
	internal static unsafe basic_string_char* NarrowStringAssign(basic_string_char* self, basic_string_char* _Right, uint _Roff, uint _Count)
	{
		if (NarrowStringSize(_Right) < _Roff)
		{
			NarrowStringThrowOutOfRange(self);
		}
		uint val = NarrowStringSize(_Right) - _Roff;
		if (_Count < val)
		{
			val = _Count;
		}
		if ((long)self == (long)_Right)
		{
			NarrowStringErase(self, _Roff + val, NarrowStringNpos);
			NarrowStringErase(self, 0u, _Roff);
		}
		else if (NarrowStringGrow(self, val, false))
		{
			CharCopy(NarrowStringPtr(self), (sbyte*)((long)NarrowStringConstPtr(_Right) + (int)_Roff), val);
			NarrowStringSetSize(self, val);
		}
		basic_string_char* result = self;
		return result;
	}

	/// <summary>
	/// Narrow form of WideStringGrow. The inline limit here is 16 chars, so trimming back to the
	/// inline buffer applies to sizes 0 to 15.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NarrowStringGrow(basic_string_char* self, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
	{
		if (NarrowStringMaxSize(self) < _Newsize)
		{
			NarrowStringThrowLengthError(self);
		}
		uint val;
		if ((uint)(*(int*)((long)self + 24L)) < _Newsize)
		{
			NarrowStringReallocate(self, _Newsize, (uint)(*(int*)((long)self + 20L)));
		}
		else if (_Trim && _Newsize < 16u)
		{
			if (_Newsize < (uint)(*(int*)((long)self + 20L)))
			{
				val = _Newsize;
			}
			else
			{
				val = (uint)(*(int*)((long)self + 20L));
			}
			NarrowStringTidy(self, true, val);
		}
		else if (_Newsize == 0u)
		{
			NarrowStringSetSize(self, 0u);
		}
		int num;
		if (0u < _Newsize)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	/// <summary>
	/// Returns true only when _Ptr points into the used part of the string, from its start up to
	/// but not including start + size. For example, start 1000 with size 5 accepts 1000 to 1004 and
	/// rejects 1005. A null _Ptr gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NarrowStringInside(basic_string_char* self, sbyte* _Ptr)
	{
		bool result;
		if (_Ptr != null && (ulong)(nuint)_Ptr >= (ulong)(nuint)NarrowStringPtr(self) && (ulong)((long)NarrowStringPtr(self) + (long)(*(int*)((long)self + 20L))) > (ulong)(nuint)_Ptr)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns the allocator limit minus one, but never less than 1. With the wide allocator limit
	/// of 2147483647 this gives 2147483646.
	/// </summary>
	internal static unsafe uint WideStringMaxSize(basic_string_wchar* self)
	{
		uint val = WideCharAllocatorMaxSize((allocator_wchar*)((long)self + 28L));
		int num;
		if (val <= 1u)
		{
			num = 1;
		}
		else
		{
			num = unchecked((int)(val - 1));
		}
		uint result = (uint)num;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WideStringInside(basic_string_wchar* self, char* _Ptr)
	{
		bool result;
		// The size is doubled here because each wide char takes 2 bytes of address range.
		if (_Ptr != null && (ulong)(nuint)_Ptr >= (ulong)(nuint)WideStringPtr(self) && (ulong)((long)WideStringPtr(self) + (long)(*(int*)((long)self + 20L) * 2)) > (ulong)(nuint)_Ptr)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	internal static unsafe basic_string_char* NarrowStringErase(basic_string_char* self, uint _Off, uint _Count)
	{
		if ((uint)(*(int*)((long)self + 20L)) < _Off)
		{
			NarrowStringThrowOutOfRange(self);
		}
		if ((uint)(*(int*)((long)self + 20L) - (int)_Off) < _Count)
		{
			_Count = (uint)(*(int*)((long)self + 20L)) - _Off;
		}
		basic_string_char* result;
		if (0u < _Count)
		{
			CharMove((sbyte*)((long)NarrowStringPtr(self) + (int)_Off), (sbyte*)((long)NarrowStringPtr(self) + (int)_Off + (int)_Count), (uint)(*(int*)((long)self + 20L)) - _Off - _Count);
			uint newSize = (uint)(*(int*)((long)self + 20L)) - _Count;
			NarrowStringSetSize(self, newSize);
		}
		result = self;
		return result;
	}

	/// <summary>
	/// Applies the same rule to the narrow limit uint.MaxValue, giving 4294967294; the pass through
	/// int during the subtraction wraps back to that same unsigned value.
	/// </summary>
	internal static unsafe uint NarrowStringMaxSize(basic_string_char* self)
	{
		uint val = CharAllocatorMaxSize((allocator_char*)((long)self + 28L));
		int num;
		if (val <= 1u)
		{
			num = 1;
		}
		else
		{
			num = unchecked((int)(val - 1));
		}
		uint result = (uint)num;
		return result;
	}

	internal static unsafe char* WideCharAllocatorAllocate(allocator_wchar* self, uint _Count)
	{
		char* result = AllocateWideChars(_Count, 0);
		return result;
	}

	/// <summary>
	/// Always returns 2147483647; the fallback of 1 would apply only to a zero limit.
	/// </summary>
	internal static unsafe uint WideCharAllocatorMaxSize(allocator_wchar* self)
	{
		uint val = 2147483647u;
		uint num;
		if (0u < val)
		{
			num = val;
		}
		else
		{
			num = 1u;
		}
		uint result = num;
		return result;
	}

	internal static unsafe sbyte* CharAllocatorAllocate(allocator_char* self, uint _Count)
	{
		sbyte* result = AllocateChars(_Count, 0);
		return result;
	}

	internal static unsafe uint CharAllocatorMaxSize(allocator_char* self)
	{
		uint val = uint.MaxValue;
		uint num;
		if (0u < val)
		{
			num = val;
		}
		else
		{
			num = 1u;
		}
		uint result = num;
		return result;
	}

	/// <summary>
	/// Constructs _Pdest from _Src through ProxyAllocatorConstruct; ForwardProxy hands _Src through
	/// unchanged.
	/// </summary>
	internal static unsafe void ConstructProxyValue(allocator_container_proxy* _Alval, _Container_proxy* _Pdest, _Container_proxy* _Src)
	{
		ProxyAllocatorConstruct(_Alval, _Pdest, ForwardProxy(_Src));
	}

	internal static unsafe void DestroyProxyValue(allocator_container_proxy* _Alval, _Container_proxy* _Pdest)
	{
		ProxyAllocatorDestroy(_Alval, _Pdest);
	}

	internal static unsafe allocator_container_proxy* ProxyAllocatorConvert(allocator_container_proxy* self, allocator_wchar* other)
	{
		return self;
	}

	internal static unsafe void ProxyAllocatorDestroy(allocator_container_proxy* self, _Container_proxy* _Ptr)
	{
		DestroyProxy(_Ptr);
	}

	internal static unsafe _Container_proxy* ForwardProxy(_Container_proxy* _Arg)
	{
		_Container_proxy* result = _Arg;
		return result;
	}

	internal static unsafe void DestroyProxy(_Container_proxy* _Ptr)
	{
	}

	/// <summary>
	/// Reads the 4-byte field at offset 12 and returns it as an RFEthernetConnection value.
	/// </summary>
	internal static unsafe RFDevice.RFEthernetConnection EthernetDeviceConnection(RFDevice.RFEthernetDevice* self)
	{
		RFDevice.RFEthernetConnection result = (RFDevice.RFEthernetConnection)(*(int*)((long)self + 12L));
		return result;
	}

	/// <summary>
	/// Copies the base field first through DeviceObjectAssign (offset 4), then the fields at
	/// offsets 8 and 12. The one at offset 12 is the value EthernetDeviceConnection reads.
	/// </summary>
	internal static unsafe RFDevice.RFEthernetDevice* EthernetDeviceAssign(RFDevice.RFEthernetDevice* self, RFDevice.RFEthernetDevice* other)
	{
		DeviceObjectAssign((RFDevice.RFDeviceObject*)self, (RFDevice.RFDeviceObject*)other);
		*(int*)((long)self + 8L) = *(int*)((long)other + 8L);
		*(int*)((long)self + 12L) = *(int*)((long)other + 12L);
		RFDevice.RFEthernetDevice* result = self;
		return result;
	}

	internal static unsafe void* EthernetDeviceDeletingDestruct(RFDevice.RFEthernetDevice* self, uint flags)
	{
		Destruct_RFEthernetDevice(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}

	internal static unsafe void* RF620DeviceDeletingDestruct(RFDevice.RF620Device* self, uint flags)
	{
		Destruct_RF620Device(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}

	internal static unsafe void* RF625LegacyDeviceDeletingDestruct(RFDevice.RF625Device_Legacy* self, uint flags)
	{
		Destruct_RF625Device_Legacy(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}

	/// <summary>
	/// Forwards to the legacy implementation, treating self as an RF625Device_Legacy and passing
	/// lpBuffer on.
	/// </summary>
	internal static unsafe int RF625DeviceGetResult(RFDevice.RF625Device* self, void* lpBuffer)
	{
		int result = GetResult_RF625Device_Legacy((RFDevice.RF625Device_Legacy*)self, lpBuffer);
		return result;
	}

	internal static unsafe ushort RF625DeviceGetWordValue(RFDevice.RF625Device* self)
	{
		ushort result = 0;
		return result;
	}

	internal static unsafe int RF625DeviceSetWordValue(RFDevice.RF625Device* self, ushort wValue)
	{
		int result = 0;
		return result;
	}

	internal static unsafe byte RF625DeviceGetFirstByteValue(RFDevice.RF625Device* self)
	{
		byte result = 0;
		return result;
	}

	internal static unsafe int RF625DeviceSetFirstByteValue(RFDevice.RF625Device* self, byte ucValue)
	{
		int result = 0;
		return result;
	}

	internal static unsafe byte RF625DeviceGetSecondByteValue(RFDevice.RF625Device* self)
	{
		byte result = 0;
		return result;
	}

	internal static unsafe int RF625DeviceSetSecondByteValue(RFDevice.RF625Device* self, byte ucValue)
	{
		int result = 0;
		return result;
	}

	internal static unsafe byte RF625DeviceGetThirdByteValue(RFDevice.RF625Device* self)
	{
		byte result = 0;
		return result;
	}

	internal static unsafe int RF625DeviceSetThirdByteValue(RFDevice.RF625Device* self, byte ucValue)
	{
		int result = 0;
		return result;
	}

	internal static unsafe int RF625DeviceSetFourthByteValue(RFDevice.RF625Device* self, byte ucValue)
	{
		int result = 0;
		return result;
	}

	internal static unsafe int RF625DeviceSetFifthByteValue(RFDevice.RF625Device* self, byte ucValue)
	{
		int result = 0;
		return result;
	}

	internal static unsafe int RF625DeviceSetEnabled(RFDevice.RF625Device* self, int bEnable)
	{
		int result = 0;
		return result;
	}

	/// <summary>
	/// Calls RF625DeviceReleaseWithFlags with flags 0.
	/// </summary>
	internal static unsafe void RF625DeviceRelease(RFDevice.RF625Device* self)
	{
		RF625DeviceReleaseWithFlags(self, 0u);
	}

	internal static unsafe void* RF625DeviceDeletingDestruct(RFDevice.RF625Device* self, uint flags)
	{
		Destruct_RF625Device(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}

	internal static unsafe void* RF65xDeviceDeletingDestruct(RFDevice.RF65xDevice* self, uint flags)
	{
		Destruct_RF65xDevice(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}

	internal static unsafe RFDevice.RF656Device* RF656DeviceAssign(RFDevice.RF656Device* self, RFDevice.RF656Device* other)
	{
		RF65xDeviceAssign((RFDevice.RF65xDevice*)self, (RFDevice.RF65xDevice*)other);
		RFDevice.RF656Device* result = self;
		return result;
	}

	internal static unsafe void* RF656DeviceDeletingDestruct(RFDevice.RF656Device* self, uint flags)
	{
		Destruct_RF656Device(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}

	/// <summary>
	/// __native_dllmain_reason holds uint.MaxValue when no DllMain call is in progress; any other
	/// value means one is running.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInDllMain()
	{
		int num;
		if (__native_dllmain_reason != uint.MaxValue)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	/// <summary>
	/// Reason 1 is the Windows process-attach notification; IsInProcessDetach tests reason 0, the
	/// process-detach notification.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessAttach()
	{
		int num;
		if (__native_dllmain_reason == 1u)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessDetach()
	{
		int num;
		if (__native_dllmain_reason == 0u)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInVcclrit()
	{
		int num;
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = num != 0;
		return result;
	}

	/// <summary>
	/// Managed code is allowed outside DllMain, inside it when __native_vcclrit_reason is set, or
	/// during DllMain for any reason other than process attach or detach, such as a thread
	/// notification. Only attach or detach without vcclrit gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode()
	{
		bool result;
		if (!IsInDllMain())
		{
			result = true;
		}
		else if (IsInVcclrit())
		{
			result = true;
		}
		else
		{
			int num;
			if (!IsInProcessAttach() && !IsInProcessDetach())
			{
				num = 1;
			}
			else
			{
				num = 0;
			}
			result = num != 0;
		}
		return result;
	}

	internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Builds a Guid from the 16-byte native layout: a 4-byte value at offset 0, 2-byte values at 4
	/// and 6, then single bytes 8 to 15 in order.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe System.Guid GuidFromNative(_GUID* guid)
	{
		System.Guid result;
		System.Guid @default = new System.Guid((uint)(*(int*)guid), *(ushort*)((long)guid + 4L), *(ushort*)((long)guid + 6L), *(byte*)((long)guid + 8L), *(byte*)((long)guid + 9L), *(byte*)((long)guid + 10L), *(byte*)((long)guid + 11L), *(byte*)((long)guid + 12L), *(byte*)((long)guid + 13L), *(byte*)((long)guid + 14L), *(byte*)((long)guid + 15L));
		result = @default;
		return result;
	}

	[SecuritySafeCritical]
	internal static unsafe int DoNothing(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		int result = 0;
		return result;
	}

	/// <summary>
	/// Returns true when a per-process part exists and is not yet initialized, or when a native
	/// part exists, is not initialized and its start-up state is still __uninitialized. Native
	/// start-up that has already left __uninitialized does not count as needing work.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		int result;
		if ((!HasPerProcess() || InitializedPerProcess) && (!HasNative() || InitializedNative || __native_startup_state != __enative_startup_state.__uninitialized))
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		bool result2 = (byte)result != 0;
		return result2;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsUninitialization()
	{
		bool result = UninitializationNeeded;
		return result;
	}

	/// <summary>
	/// These methods reset Initialized, Uninitialized, IsDefaultDomain and the four progress states
	/// to their starting values; DomainUnload later reads Initialized and Uninitialized.
	/// </summary>
	internal static void InitializeInitializedFlag()
	{
		Initialized = 0;
	}

	internal static void InitializeUninitializedFlag()
	{
		Uninitialized = 0;
	}

	internal static void InitializeDefaultDomainFlag()
	{
		IsDefaultDomain = false;
	}

	internal static void InitializeFirstProgressState()
	{
		FirstProgressState = Progress.State.None;
	}

	internal static void InitializeSecondProgressState()
	{
		SecondProgressState = Progress.State.None;
	}

	internal static void InitializeThirdProgressState()
	{
		ThirdProgressState = Progress.State.None;
	}

	internal static void InitializeFourthProgressState()
	{
		FourthProgressState = Progress.State.None;
	}

	/// <summary>
	/// The message is stored before InitializeDefaultDomain runs, so a failure inside it reports
	/// this stage.
	/// </summary>
	[SecurityCritical]
	internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* self)
	{
		GcRootAssign((GcRootString*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultDomain();
	}

	/// <summary>
	/// Stores this stage's message, then registers DomainUnload as the handler to run when the
	/// module is uninitialized.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void InitializeUninitializer(LanguageSupport* self)
	{
		EventHandler handler = null;
		GcRootAssign((GcRootString*)self, "The C++ module failed to load during registration for the unload events.\n");
		handler = DomainUnload;
		RegisterModuleUninitializer(handler);
	}

	[SecurityCritical]
	internal static void AppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Must run in the default domain. _cexit runs only when InitializedNativeFromCCTOR is set, and afterwards the startup
	/// state returns to __uninitialized so a later start-up begins from scratch.
	/// </summary>
	[SecurityCritical]
	internal static unsafe int UninitializeDefaultDomainCallback(void* cookie)
	{
		Debug.Assert(AppDomain.CurrentDomain.IsDefaultAppDomain(), "This function must be called in the default domain");
		_exit_callback();
		// The per-process and native flags are cleared so that NeedsInitialization reports work
		// again on a later start.
		InitializedPerProcess = false;
		if (InitializedNativeFromCCTOR)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			InitializedNativeFromCCTOR = false;
		}
		InitializedNative = false;
		int result = 0;
		return result;
	}

	/// <summary>
	/// The body runs at most once. Only the first caller whose exchange finds Uninitialized at 0 continues,
	/// and only after Initialized has been set nonzero. The exit callback always runs here, while UninitializeDefaultDomain runs
	/// only when this decrement brings DefaultDomainRefCount to zero.
	/// </summary>
	[PrePrepareMethod]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void DomainUnload(object source, EventArgs arguments)
	{
		// Initialized must be nonzero, and this call's exchange must be the first to set
		// Uninitialized to 1; a second call, or a call made before initialization, does nothing.
		if (Initialized != 0 && System.Threading.Interlocked.Exchange(ref Uninitialized, 1) == 0)
		{
			int num;
			if (System.Threading.Interlocked.Decrement(ref DefaultDomainRefCount) == 0)
			{
				num = 1;
			}
			else
			{
				num = 0;
			}
			bool flag = num != 0;
			AppExitCallback();
			if (flag)
			{
				UninitializeDefaultDomain();
			}
		}
	}

	/// <summary>
	/// Undoes the increment of DefaultDomainRefCount made in InitializeLanguageSupport. Any exception raised here is
	/// rethrown as a nested load exception that keeps innerException, the failure that caused the
	/// cleanup.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void Cleanup(LanguageSupport* self, System.Exception innerException)
	{
		System.Exception ex = null;
		bool flag;
		try
		{
			int num;
			if (System.Threading.Interlocked.Decrement(ref DefaultDomainRefCount) == 0)
			{
				num = 1;
			}
			else
			{
				num = 0;
			}
			flag = num != 0;
			AppExitCallback();
			if (flag)
			{
				UninitializeDefaultDomain();
			}
		}
		catch (System.Exception nested)
		{
			ex = nested;
			ThrowNestedModuleLoadException(innerException, ex);
		}
		catch
		{
			// Thrown objects that are not a System.Exception are reported with a null nested
			// exception.
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	/// <summary>
	/// Allocates the GC handle that holds the current stage message; LanguageSupportDestruct frees
	/// it.
	/// </summary>
	[SecurityCritical]
	internal unsafe static LanguageSupport* LanguageSupportConstruct(LanguageSupport* self)
	{
		GcRootConstruct((GcRootString*)self);
		return self;
	}

	[SecurityCritical]
	internal static unsafe void LanguageSupportDestruct(LanguageSupport* self)
	{
		GcRootDestruct((GcRootString*)self);
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void InitializeLanguageSupport(LanguageSupport* self)
	{
		bool flag;
		System.Exception ex = null;
		flag = false;
		// The increment sits in the finally of an empty try inside a constrained region, so it and
		// the setting of flag complete together without an asynchronous abort in between. flag
		// then tells the catch whether DefaultDomainRefCount must be decremented again.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// Each stage stores its own message in self's handle before its work starts. The catch
			// passes GcRootGetString of that handle to the load exception.
			GcRootAssign((GcRootString*)self, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				System.Threading.Interlocked.Increment(ref DefaultDomainRefCount);
				flag = true;
			}
			InitializeLanguageSupportStages(self);
		}
		catch (System.Exception caught)
		{
			ex = caught;
			if (flag)
			{
				Cleanup(self, ex);
			}
			ThrowModuleLoadException(GcRootGetString((GcRootString*)self), ex);
		}
		catch
		{
			// Repeats the same steps for thrown objects that are not a System.Exception, which
			// have no value to pass as the inner exception.
			if (flag)
			{
				Cleanup(self, (System.Exception)null);
			}
			ThrowModuleLoadException(GcRootGetString((GcRootString*)self), (System.Exception)null);
		}
	}

	/// <summary>
	/// Allocates a GC handle with a null target and stores its IntPtr value as a 4-byte int at
	/// offset 0 of self. GcRootAssign and GcRootDestruct later rebuild the handle from that stored
	/// value.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe GcRootString* GcRootConstruct(GcRootString* self)
	{
		nint intPtr = GCHandle.ToIntPtr(GCHandle.Alloc((object)null));
		*(int*)self = (int)(void*)intPtr;
		return self;
	}

	/// <summary>
	/// Frees the handle and zeroes the stored value; self must not be passed to GcRootAssign after
	/// this.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void GcRootDestruct(GcRootString* self)
	{
		nint value = *(int*)self;
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Replaces the handle's target with text. The handle itself stays the same, so the previous
	/// string is simply no longer held by it.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe GcRootString* GcRootAssign(GcRootString* self, string text)
	{
		GcRootString* result;
		nint value = *(int*)self;
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = text;
		result = self;
		return result;
	}
}
