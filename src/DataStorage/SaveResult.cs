/*
 * Outcome codes passed to StorageCallback; kSuccess is zero, the default value.
 */
namespace DataStorage
{
    public enum SaveResult
    {
			  kSuccess,
			  kFailure,
			  kNoSpace
    }
}
