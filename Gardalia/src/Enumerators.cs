/// <summary>
/// This is used to determine the reason for failure passed from the pipeline to the calling application.
/// </summary>
public enum FailureReason : short {
    /// <summary>
    /// Values are implicit and follow declaration order from Unknown = 0, so inserting or
    /// reordering members changes every later member's number.
    /// </summary>
    Unknown,
    AuthRequired,
    ControlCommand,
    LoginFail,
    ConnectionTerminated,
    MaximumResendReached,
    MaximumStepsReached,
    CommsError
}

/// <summary>
/// These are server features that may or may not be set on the connection.
/// </summary>
public enum Features {
    /// <summary>
    /// No member is 0, so a default Features value matches neither name.
    /// </summary>
    CompressionOff = 1, CompressionOn = 2
};

// file types, this defines whether a given file is a file or folder
public enum FileType : short {
    Unknown = 0, File = 1, Folder = 2
};

/// <summary>
/// This applies to the server where we establish or store connections and what the client originates from.
/// </summary>
public enum ClientType : short {
    WindowsDesktop = 1,
    MacDesktop = 2
}
// what account status are we in
public enum AccountStatus : short {
    Active = 1,
    Suspended = 2,
    Disabled = 3,
    Closed = 4,
    Locked = 5
};
// what account type is this
public enum AccountType : short {
    Trial = 1,
    Standard = 2,
    Enterprise = 3,
    Sharing = 4,
    Pro = 5,
    Testing = 6,
    Beta = 7,
    BusinessMaster = 8,
    BusinessUser = 9,
    Gardalia = 10,
    BusinessSharing = 11,
    BusinessPublic = 12
};

// this is only used for share logic, not share permissions stored against files
public enum SharePermission : short {
    ReadOnly = 1, ReadWrite = 2
};

public enum ShareType : short {
    /// <summary>
    /// Implicit values run from None = 0 to Inherited = 3, in declaration order.
    /// </summary>
    None, Public, Private, Inherited
}

public enum SyncDirection {
    Unknown = 0, Up = 1, Down = 2, Information = 3, Sync = 4
}
public enum ReadMode : short {
    Read, Write
}

public enum ProxyType {
    None, SOCKS4, SOCKS5, WEB
}
