/*
 * Declares a metadata record exposing owner, type, a parsed flag, JSON and bytes.
 */
namespace DeviceCommon.DeviceModels
{
    public interface IMetaInitLog
    {
        string OwnerSystem { get; set; }

        string MetadataType { get; }

        bool Parsed { get; }

        string JSON { get; }

        byte[] GetMetadataBytes();
    }
}
