namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    public static class CreateFileErrorCodes
    {
        // the file could not be created because this client is not authorized
        public static readonly string CreateFileUnauthorized = "unauthorized";

        // no store could be found with the shared file store identifier
        public static readonly string SharedStorageIdNotFound = "shared_storage_id_not_found";

        // the storage limit has been exceeded and no more files can be uploaded
        public static readonly string StorageLimitExceeded = "storage_limit_exceeded";
    }
}
