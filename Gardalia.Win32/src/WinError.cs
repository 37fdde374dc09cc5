/*
 * Gives names to integer result codes and sorts results by sign. WinError holds a flat table of
 * public int constants; GetErrorName walks that table by reflection to turn a number back into the
 * name of the constant that carries it, or an empty string when none does. Succeeded and Failed
 * look only at the sign of a value, with SUCCESS (zero) as the boundary, and never consult the
 * table. No state is kept: every member is a constant or a static method, so calls may come in any
 * order. This using brings in FieldInfo for the lookup.
 */
using System.Reflection;

namespace Gardalia.Win32
{
    /// <summary>
    /// Only public constants and static methods live here. Because GetErrorName reads every public
    /// field of this type, any public field added to the class becomes part of the lookup, and it
    /// must be of type int for the unboxing cast there to succeed.
    /// </summary>
    public class WinError
    {
        /// <summary>
        /// Zero is the dividing line for Succeeded and Failed: values at or above it count as
        /// success and values below it as failure. GetErrorName(0) returns "SUCCESS".
        /// </summary>
        public const int SUCCESS = 0x0;
        /// <summary>
        /// Values are written in hexadecimal and rise through the table, but they are not
        /// contiguous; a value that falls in a gap has no name, and GetErrorName returns an empty
        /// string for it.
        /// </summary>
        public const int INVALID_FUNCTION = 0x1;
        public const int FILE_NOT_FOUND = 0x2;
        public const int PATH_NOT_FOUND = 0x3;
        public const int TOO_MANY_OPEN_FILES = 0x4;
        public const int ACCESS_DENIED = 0x5;
        public const int INVALID_HANDLE = 0x6;
        public const int ARENA_TRASHED = 0x7;
        public const int NOT_ENOUGH_MEMORY = 0x8;
        public const int INVALID_BLOCK = 0x9;
        public const int BAD_ENVIRONMENT = 0xa;
        public const int BAD_FORMAT = 0xb;
        public const int INVALID_ACCESS = 0xc;
        public const int INVALID_DATA = 0xd;
        public const int OUTOFMEMORY = 0xe;
        public const int INVALID_DRIVE = 0xf;
        public const int CURRENT_DIRECTORY = 0x10;
        public const int NOT_SAME_DEVICE = 0x11;
        public const int NO_MORE_FILES = 0x12;
        public const int WRITE_PROTECT = 0x13;
        public const int BAD_UNIT = 0x14;
        public const int NOT_READY = 0x15;
        public const int BAD_COMMAND = 0x16;
        public const int CRC = 0x17;
        public const int BAD_LENGTH = 0x18;
        public const int SEEK = 0x19;
        public const int NOT_DOS_DISK = 0x1a;
        public const int SECTOR_NOT_FOUND = 0x1b;
        public const int OUT_OF_PAPER = 0x1c;
        public const int WRITE_FAULT = 0x1d;
        public const int READ_FAULT = 0x1e;
        public const int GEN_FAILURE = 0x1f;
        public const int SHARING_VIOLATION = 0x20;
        public const int LOCK_VIOLATION = 0x21;
        public const int WRONG_DISK = 0x22;
        /// <summary>
        /// 0x23 has no constant, so GetErrorName(0x23) returns an empty string while
        /// GetErrorName(0x24) returns "SHARING_BUFFER_EXCEEDED"; 0x25 is unnamed as well.
        /// </summary>
        public const int SHARING_BUFFER_EXCEEDED = 0x24;
        public const int HANDLE_EOF = 0x26;
        public const int HANDLE_DISK_FULL = 0x27;
        /// <summary>
        /// The values 0x28 through 0x31 are skipped, so the table jumps from HANDLE_DISK_FULL at
        /// 0x27 to this entry at 0x32.
        /// </summary>
        public const int NOT_SUPPORTED = 0x32;
        public const int REM_NOT_LIST = 0x33;
        public const int DUP_NAME = 0x34;
        public const int BAD_NETPATH = 0x35;
        public const int NETWORK_BUSY = 0x36;
        public const int DEV_NOT_EXIST = 0x37;
        public const int TOO_MANY_CMDS = 0x38;
        public const int ADAP_HDW_ERR = 0x39;
        public const int BAD_NET_RESP = 0x3a;
        public const int UNEXP_NET_ERR = 0x3b;
        public const int BAD_REM_ADAP = 0x3c;
        public const int PRINTQ_FULL = 0x3d;
        public const int NO_SPOOL_SPACE = 0x3e;
        public const int PRINT_CANCELLED = 0x3f;
        public const int NETNAME_DELETED = 0x40;
        public const int NETWORK_ACCESS_DENIED = 0x41;
        public const int BAD_DEV_TYPE = 0x42;
        public const int BAD_NET_NAME = 0x43;
        public const int TOO_MANY_NAMES = 0x44;
        public const int TOO_MANY_SESS = 0x45;
        public const int SHARING_PAUSED = 0x46;
        public const int REQ_NOT_ACCEP = 0x47;
        public const int REDIR_PAUSED = 0x48;
        /// <summary>
        /// 0x49 through 0x4F carry no name, and 0x51 is skipped before CANNOT_MAKE.
        /// </summary>
        public const int FILE_EXISTS = 0x50;
        public const int CANNOT_MAKE = 0x52;
        public const int FAIL_I24 = 0x53;
        public const int OUT_OF_STRUCTURES = 0x54;
        public const int ALREADY_ASSIGNED = 0x55;
        public const int INVALID_PASSWORD = 0x56;
        public const int INVALID_PARAMETER = 0x57;
        public const int NET_WRITE_FAULT = 0x58;
        public const int NO_PROC_SLOTS = 0x59;
        /// <summary>
        /// The table resumes here after 0x5A through 0x63, which have no constants.
        /// </summary>
        public const int TOO_MANY_SEMAPHORES = 0x64;
        public const int EXCL_SEM_ALREADY_OWNED = 0x65;
        public const int SEM_IS_SET = 0x66;
        public const int TOO_MANY_SEM_REQUESTS = 0x67;
        public const int INVALID_AT_INTERRUPT_TIME = 0x68;
        public const int SEM_OWNER_DIED = 0x69;
        public const int SEM_USER_LIMIT = 0x6a;
        public const int DISK_CHANGE = 0x6b;
        public const int DRIVE_LOCKED = 0x6c;
        public const int BROKEN_PIPE = 0x6d;
        public const int OPEN_FAILED = 0x6e;
        public const int BUFFER_OVERFLOW = 0x6f;
        public const int DISK_FULL = 0x70;
        public const int NO_MORE_SEARCH_HANDLES = 0x71;
        public const int INVALID_TARGET_HANDLE = 0x72;
        /// <summary>
        /// 0x73 and 0x74 are unnamed.
        /// </summary>
        public const int INVALID_CATEGORY = 0x75;
        public const int INVALID_VERIFY_SWITCH = 0x76;
        public const int BAD_DRIVER_LEVEL = 0x77;
        public const int CALL_NOT_IMPLEMENTED = 0x78;
        public const int SEM_TIMEOUT = 0x79;
        public const int INSUFFICIENT_BUFFER = 0x7a;
        public const int INVALID_NAME = 0x7b;
        public const int INVALID_LEVEL = 0x7c;
        public const int NO_VOLUME_LABEL = 0x7d;
        public const int MOD_NOT_FOUND = 0x7e;
        public const int PROC_NOT_FOUND = 0x7f;
        public const int WAIT_NO_CHILDREN = 0x80;
        public const int CHILD_NOT_COMPLETE = 0x81;
        public const int DIRECT_ACCESS_HANDLE = 0x82;
        public const int NEGATIVE_SEEK = 0x83;
        public const int SEEK_ON_DEVICE = 0x84;
        public const int IS_JOIN_TARGET = 0x85;
        public const int IS_JOINED = 0x86;
        public const int IS_SUBSTED = 0x87;
        public const int NOT_JOINED = 0x88;
        public const int NOT_SUBSTED = 0x89;
        public const int JOIN_TO_JOIN = 0x8a;
        public const int SUBST_TO_SUBST = 0x8b;
        public const int JOIN_TO_SUBST = 0x8c;
        public const int SUBST_TO_JOIN = 0x8d;
        public const int BUSY_DRIVE = 0x8e;
        public const int SAME_DRIVE = 0x8f;
        public const int DIR_NOT_ROOT = 0x90;
        public const int DIR_NOT_EMPTY = 0x91;
        public const int IS_SUBST_PATH = 0x92;
        public const int IS_JOIN_PATH = 0x93;
        public const int PATH_BUSY = 0x94;
        public const int IS_SUBST_TARGET = 0x95;
        public const int SYSTEM_TRACE = 0x96;
        public const int INVALID_EVENT_COUNT = 0x97;
        public const int TOO_MANY_MUXWAITERS = 0x98;
        public const int INVALID_LIST_FORMAT = 0x99;
        public const int LABEL_TOO_LONG = 0x9a;
        public const int TOO_MANY_TCBS = 0x9b;
        public const int SIGNAL_REFUSED = 0x9c;
        public const int DISCARDED = 0x9d;
        public const int NOT_LOCKED = 0x9e;
        public const int BAD_THREADID_ADDR = 0x9f;
        public const int BAD_ARGUMENTS = 0xa0;
        public const int BAD_PATHNAME = 0xa1;
        public const int SIGNAL_PENDING = 0xa2;
        /// <summary>
        /// 0xA3 is unnamed, and the next entries step by uneven amounts (0xA4, 0xA7, 0xAA, 0xAD),
        /// so neighbouring values often have no name.
        /// </summary>
        public const int MAX_THRDS_REACHED = 0xa4;
        public const int LOCK_FAILED = 0xa7;
        public const int BUSY = 0xaa;
        public const int CANCEL_VIOLATION = 0xad;
        public const int ATOMIC_LOCKS_NOT_SUPPORTED = 0xae;
        public const int INVALID_SEGMENT_NUMBER = 0xb4;
        public const int INVALID_ORDINAL = 0xb6;
        public const int ALREADY_EXISTS = 0xb7;
        public const int INVALID_FLAG_NUMBER = 0xba;
        public const int SEM_NOT_FOUND = 0xbb;
        public const int INVALID_STARTING_CODESEG = 0xbc;
        public const int INVALID_STACKSEG = 0xbd;
        public const int INVALID_MODULETYPE = 0xbe;
        public const int INVALID_EXE_SIGNATURE = 0xbf;
        public const int EXE_MARKED_INVALID = 0xc0;
        public const int BAD_EXE_FORMAT = 0xc1;
        /// <summary>
        /// The name ends in a lowercase k; GetErrorName returns field names exactly as declared, so
        /// GetErrorName(0xc2) yields "ITERATED_DATA_EXCEEDS_64k" and callers comparing names must
        /// match that case.
        /// </summary>
        public const int ITERATED_DATA_EXCEEDS_64k = 0xc2;
        public const int INVALID_MINALLOCSIZE = 0xc3;
        public const int DYNLINK_FROM_INVALID_RING = 0xc4;
        public const int IOPL_NOT_ENABLED = 0xc5;
        public const int INVALID_SEGDPL = 0xc6;
        public const int AUTODATASEG_EXCEEDS_64k = 0xc7;
        public const int RING2SEG_MUST_BE_MOVABLE = 0xc8;
        public const int RELOC_CHAIN_XEEDS_SEGLIM = 0xc9;
        public const int INFLOOP_IN_RELOC_CHAIN = 0xca;
        public const int ENVVAR_NOT_FOUND = 0xcb;
        public const int NO_SIGNAL_SENT = 0xcd;
        public const int FILENAME_EXCED_RANGE = 0xce;
        public const int RING2_STACK_IN_USE = 0xcf;
        public const int META_EXPANSION_TOO_LONG = 0xd0;
        public const int INVALID_SIGNAL_NUMBER = 0xd1;
        public const int THREAD_1_INACTIVE = 0xd2;
        public const int LOCKED = 0xd4;
        public const int TOO_MANY_MODULES = 0xd6;
        public const int NESTING_NOT_ALLOWED = 0xd7;
        public const int EXE_MACHINE_TYPE_MISMATCH = 0xd8;
        public const int EXE_CANNOT_MODIFY_SIGNED_BINARY = 0xd9;
        public const int EXE_CANNOT_MODIFY_STRONG_SIGNED_BINARY = 0xda;
        /// <summary>
        /// 0xDB through 0xE5 are unnamed.
        /// </summary>
        public const int BAD_PIPE = 0xe6;
        public const int PIPE_BUSY = 0xe7;
        public const int NO_DATA = 0xe8;
        public const int PIPE_NOT_CONNECTED = 0xe9;
        public const int MORE_DATA = 0xea;
        public const int VC_DISCONNECTED = 0xf0;
        public const int INVALID_EA_NAME = 0xfe;
        public const int EA_LIST_INCONSISTENT = 0xff;
        /// <summary>
        /// After 0xFF the values move into three hexadecimal digits; 0x100 and 0x101 are unnamed.
        /// </summary>
        public const int WAIT_TIMEOUT = 0x102;
        public const int NO_MORE_ITEMS = 0x103;
        public const int CANNOT_COPY = 0x10a;
        public const int DIRECTORY = 0x10b;
        public const int EAS_DIDNT_FIT = 0x113;
        public const int EA_FILE_CORRUPT = 0x114;
        public const int EA_TABLE_FULL = 0x115;
        public const int INVALID_EA_HANDLE = 0x116;
        public const int EAS_NOT_SUPPORTED = 0x11a;
        public const int NOT_OWNER = 0x120;
        public const int TOO_MANY_POSTS = 0x12a;
        public const int PARTIAL_COPY = 0x12b;
        public const int OPLOCK_NOT_GRANTED = 0x12c;
        public const int INVALID_OPLOCK_PROTOCOL = 0x12d;
        public const int DISK_TOO_FRAGMENTED = 0x12e;
        public const int DELETE_PENDING = 0x12f;
        public const int MR_MID_NOT_FOUND = 0x13d;
        public const int SCOPE_NOT_FOUND = 0x13e;
        /// <summary>
        /// A wide gap precedes this entry: nothing between 0x13F and 0x1E6 is named.
        /// </summary>
        public const int INVALID_ADDRESS = 0x1e7;
        public const int ARITHMETIC_OVERFLOW = 0x216;
        public const int PIPE_CONNECTED = 0x217;
        public const int PIPE_LISTENING = 0x218;
        /// <summary>
        /// Another wide gap: 0x219 through 0x3E1 have no constant.
        /// </summary>
        public const int EA_ACCESS_DENIED = 0x3e2;
        public const int OPERATION_ABORTED = 0x3e3;
        public const int IO_INCOMPLETE = 0x3e4;
        public const int IO_PENDING = 0x3e5;
        public const int NOACCESS = 0x3e6;
        public const int SWAPERROR = 0x3e7;
        /// <summary>
        /// 0x3E8 is skipped, so GetErrorName(0x3E8) returns an empty string and GetErrorName(0x3E9)
        /// returns "STACK_OVERFLOW".
        /// </summary>
        public const int STACK_OVERFLOW = 0x3e9;
        public const int INVALID_MESSAGE = 0x3ea;
        public const int CAN_NOT_COMPLETE = 0x3eb;
        public const int INVALID_FLAGS = 0x3ec;
        public const int UNRECOGNIZED_VOLUME = 0x3ed;
        public const int FILE_INVALID = 0x3ee;
        public const int FULLSCREEN_MODE = 0x3ef;
        public const int NO_TOKEN = 0x3f0;
        public const int BADDB = 0x3f1;
        public const int BADKEY = 0x3f2;
        public const int CANTOPEN = 0x3f3;
        public const int CANTREAD = 0x3f4;
        public const int CANTWRITE = 0x3f5;
        public const int REGISTRY_RECOVERED = 0x3f6;
        public const int REGISTRY_CORRUPT = 0x3f7;
        public const int REGISTRY_IO_FAILED = 0x3f8;
        public const int NOT_REGISTRY_FILE = 0x3f9;
        public const int KEY_DELETED = 0x3fa;
        public const int NO_LOG_SPACE = 0x3fb;
        public const int KEY_HAS_CHILDREN = 0x3fc;
        public const int CHILD_MUST_BE_VOLATILE = 0x3fd;
        public const int NOTIFY_ENUM_DIR = 0x3fe;
        /// <summary>
        /// Nothing from 0x3FF to 0x41A is named; from here the run is unbroken up to 0x43C.
        /// </summary>
        public const int DEPENDENT_SERVICES_RUNNING = 0x41b;
        public const int INVALID_SERVICE_CONTROL = 0x41c;
        public const int SERVICE_REQUEST_TIMEOUT = 0x41d;
        public const int SERVICE_NO_THREAD = 0x41e;
        public const int SERVICE_DATABASE_LOCKED = 0x41f;
        public const int SERVICE_ALREADY_RUNNING = 0x420;
        public const int INVALID_SERVICE_ACCOUNT = 0x421;
        public const int SERVICE_DISABLED = 0x422;
        public const int CIRCULAR_DEPENDENCY = 0x423;
        public const int SERVICE_DOES_NOT_EXIST = 0x424;
        public const int SERVICE_CANNOT_ACCEPT_CTRL = 0x425;
        public const int SERVICE_NOT_ACTIVE = 0x426;
        public const int FAILED_SERVICE_CONTROLLER_CONNECT = 0x427;
        public const int EXCEPTION_IN_SERVICE = 0x428;
        public const int DATABASE_DOES_NOT_EXIST = 0x429;
        public const int SERVICE_SPECIFIC_ERROR = 0x42a;
        public const int PROCESS_ABORTED = 0x42b;
        public const int SERVICE_DEPENDENCY_FAIL = 0x42c;
        public const int SERVICE_LOGON_FAILED = 0x42d;
        public const int SERVICE_START_HANG = 0x42e;
        public const int INVALID_SERVICE_LOCK = 0x42f;
        public const int SERVICE_MARKED_FOR_DELETE = 0x430;
        public const int SERVICE_EXISTS = 0x431;
        public const int ALREADY_RUNNING_LKG = 0x432;
        public const int SERVICE_DEPENDENCY_DELETED = 0x433;
        public const int BOOT_ALREADY_ACCEPTED = 0x434;
        public const int SERVICE_NEVER_STARTED = 0x435;
        public const int DUPLICATE_SERVICE_NAME = 0x436;
        public const int DIFFERENT_SERVICE_ACCOUNT = 0x437;
        public const int CANNOT_DETECT_DRIVER_FAILURE = 0x438;
        public const int CANNOT_DETECT_PROCESS_ABORT = 0x439;
        public const int NO_RECOVERY_PROGRAM = 0x43a;
        public const int SERVICE_NOT_IN_EXE = 0x43b;
        public const int NOT_SAFEBOOT_SERVICE = 0x43c;
        /// <summary>
        /// 0x43D through 0x44B are unnamed; from here the values run without a break up to 0x46C.
        /// </summary>
        public const int END_OF_MEDIA = 0x44c;
        public const int FILEMARK_DETECTED = 0x44d;
        public const int BEGINNING_OF_MEDIA = 0x44e;
        public const int SETMARK_DETECTED = 0x44f;
        public const int NO_DATA_DETECTED = 0x450;
        public const int PARTITION_FAILURE = 0x451;
        public const int INVALID_BLOCK_LENGTH = 0x452;
        public const int DEVICE_NOT_PARTITIONED = 0x453;
        public const int UNABLE_TO_LOCK_MEDIA = 0x454;
        public const int UNABLE_TO_UNLOAD_MEDIA = 0x455;
        public const int MEDIA_CHANGED = 0x456;
        public const int BUS_RESET = 0x457;
        public const int NO_MEDIA_IN_DRIVE = 0x458;
        public const int NO_UNICODE_TRANSLATION = 0x459;
        public const int DLL_INIT_FAILED = 0x45a;
        public const int SHUTDOWN_IN_PROGRESS = 0x45b;
        public const int NO_SHUTDOWN_IN_PROGRESS = 0x45c;
        public const int IO_DEVICE = 0x45d;
        public const int SERIAL_NO_DEVICE = 0x45e;
        public const int IRQ_BUSY = 0x45f;
        public const int MORE_WRITES = 0x460;
        public const int COUNTER_TIMEOUT = 0x461;
        public const int FLOPPY_ID_MARK_NOT_FOUND = 0x462;
        public const int FLOPPY_WRONG_CYLINDER = 0x463;
        public const int FLOPPY_UNKNOWN_ERROR = 0x464;
        public const int FLOPPY_BAD_REGISTERS = 0x465;
        public const int DISK_RECALIBRATE_FAILED = 0x466;
        public const int DISK_OPERATION_FAILED = 0x467;
        public const int DISK_RESET_FAILED = 0x468;
        public const int EOM_OVERFLOW = 0x469;
        public const int NOT_ENOUGH_SERVER_MEMORY = 0x46a;
        public const int POSSIBLE_DEADLOCK = 0x46b;
        public const int MAPPED_ALIGNMENT = 0x46c;
        /// <summary>
        /// 0x46D through 0x473 are unnamed.
        /// </summary>
        public const int SET_POWER_STATE_VETOED = 0x474;
        public const int SET_POWER_STATE_FAILED = 0x475;
        public const int TOO_MANY_LINKS = 0x476;
        /// <summary>
        /// 0x477 through 0x47D are unnamed; from here the run is unbroken to the end of the table.
        /// </summary>
        public const int OLD_WIN_VERSION = 0x47e;
        public const int APP_WRONG_OS = 0x47f;
        public const int SINGLE_INSTANCE_APP = 0x480;
        public const int RMODE_APP = 0x481;
        public const int INVALID_DLL = 0x482;
        public const int NO_ASSOCIATION = 0x483;
        public const int DDE_FAIL = 0x484;
        public const int DLL_NOT_FOUND = 0x485;
        public const int NO_MORE_USER_HANDLES = 0x486;
        public const int MESSAGE_SYNC_ONLY = 0x487;
        public const int SOURCE_ELEMENT_EMPTY = 0x488;
        public const int DESTINATION_ELEMENT_FULL = 0x489;
        public const int ILLEGAL_ELEMENT_ADDRESS = 0x48a;
        public const int MAGAZINE_NOT_PRESENT = 0x48b;
        public const int DEVICE_REINITIALIZATION_NEEDED = 0x48c;
        public const int DEVICE_REQUIRES_CLEANING = 0x48d;
        public const int DEVICE_DOOR_OPEN = 0x48e;
        public const int DEVICE_NOT_CONNECTED = 0x48f;
        public const int NOT_FOUND = 0x490;
        public const int NO_MATCH = 0x491;
        public const int SET_NOT_FOUND = 0x492;
        public const int POINT_NOT_FOUND = 0x493;
        public const int NO_TRACKING_SERVICE = 0x494;
        /// <summary>
        /// NO_VOLUME_ID holds the largest value, so any result above 0x495, and any negative
        /// result, has no name.
        /// </summary>
        public const int NO_VOLUME_ID = 0x495;

        /// <summary>
        /// Returns the name of the constant whose value equals result, or an empty string, never
        /// null, when none matches. No two constants share a value, so the answer does not depend
        /// on the order in which the fields come back. Worked case: GetErrorName(5) returns
        /// "ACCESS_DENIED" and GetErrorName(-1) returns an empty string.
        /// </summary>
        public static string GetErrorName(int result)
        {
            // GetFields with no arguments returns the public static and instance fields of the
            // type, which here means every entry of the table; the array is built again on each
            // call, so every lookup is a reflection pass over all the constants.
            FieldInfo[] fields = typeof(WinError).GetFields();
            // The scan stops at the first field whose value matches; with no duplicate values that
            // is the only match.
            foreach (FieldInfo fi in fields)
            {
                // A constant belongs to the type rather than an instance, so it is read with a
                // null target; the boxed value is unboxed to int, which throws
                // InvalidCastException for a field of any other type.
                if ((int)fi.GetValue(null) == result) return fi.Name;
            }
            // Reached when no constant matches, which covers negative values, values above the
            // table and every value in a gap.
            return string.Empty;
        }
        /// <summary>
        /// Tests only the sign: 0, 5 and 0x7FFFFFFF all give true and -1 gives false; the constant
        /// table plays no part.
        /// </summary>
        public static bool Succeeded(int result)
        {
            // Comparing with SUCCESS rather than a literal zero ties the boundary to that
            // constant, so changing SUCCESS moves the split for this method and Failed together.
            return result >= SUCCESS;
        }
        /// <summary>
        /// The exact complement of Succeeded: true only for negative values, so for any int exactly
        /// one of the two returns true.
        /// </summary>
        public static bool Failed(int result)
        {
            return result < SUCCESS;
        }
    }
}
