/*
 * Completion callback taken by IAsyncDataStorage's methods; it receives one SaveResult.
 */
namespace DataStorage
{
    public delegate void StorageCallback(SaveResult success);
}
