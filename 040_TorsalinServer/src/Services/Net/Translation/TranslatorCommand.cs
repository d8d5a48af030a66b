/*
 * Byte-backed command codes with explicit values: data, acknowledgement, and paired chain-removal
 * and sync request/response messages.
 */
using Torsalin.Common.Net;
using Torsalin.Common.Net.Translation;

namespace Torsalin.Server.Services.Net.Translation {
    public enum TranslatorCommand : byte {
        Data = 0,
        RemoveChainRequest = 1,
        RemoveChainResponse = 2,
        Ack = 3,
        SyncRequest = 4,
        SyncResponse = 5,
    }
}
