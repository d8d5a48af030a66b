/*
 * Enumerates client operations. None is fixed at 0 and each later member takes the previous value
 * plus one, so TestConnection is 1 and DataDeleted is 16. Inserting a member in the middle shifts
 * the numbers of all members after it, which matters wherever these values are stored or sent as
 * integers.
 */
namespace Priravo.Common.Linking.Model
{
    public enum ISClientOperationsEnum
    {
        None = 0,
        TestConnection,
        GPSRouteRequest,
        GPSContourRequest,
        GPSPositionRequest,
        GPSSettingsUpdate,
        DataSending,
		MobileObjectTracking,
		MobileObjectTrackingStart,
		MobileObjectTrackingStop,
		MobileObjectWriteRouteStart,
		MobileObjectWriteRouteStop,
        RequestData,
        DataAcception,
        ChannelBusyBySystemOperation,
        GPSFireAsPointRequest,
        DataDeleted
    }
}
