/*
 * Result codes for reading and writing XML files. Aliases share values with the main members, so
 * SecurityError and UnauthorizedAccess both equal FileAccessUnauthorized, and IOError,
 * UnknownIOError and OtherError all equal FileAccessError; a caller cannot tell them apart by
 * value.
 */
namespace Common.FileIO
{
    /// <summary>
    /// XMLファイル読み書きの結果（別名は各呼び出し元の綴り）
    /// </summary>
    public enum XMLOperationResult
    {
        /// <summary>
        /// Success is 0, the default value of the type.
        /// </summary>
        Success,
        PathEmpty,
        PathTooLong,
        FileAccessUnauthorized,
        DirectoryNotFound,
        FileNotFound,
        FileAccessError,
        FileFormatInvalid,
        XMLObjectFormatInvalid,
        InvalidDataError,
        SubroutineNumError,
        UnknownItemError,
        UnknowleFieldExists,

        Succeeded = Success,
        ArgumentNullError = PathEmpty,
        PathNameError = PathEmpty,
        InvalidFilePathFormat = PathEmpty,
        PathTooLongError = PathTooLong,
        TooLongPath = PathTooLong,
        UnauthorizedAccess = FileAccessUnauthorized,
        UnauthorizedAccessError = FileAccessUnauthorized,
        SecurityError = FileAccessUnauthorized,
        DirectoryNotFoundError = DirectoryNotFound,
        PathNotFound = DirectoryNotFound,
        IOError = FileAccessError,
        UnknownIOError = FileAccessError,
        OtherError = FileAccessError,
        ParseError = FileFormatInvalid,
        CorruptedFile = FileFormatInvalid,
    }
}
