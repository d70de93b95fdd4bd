/*
 * Fetches one device by id. It posts the id under the key "deviceid" to the server's getdevice
 * call and wraps the Data of the response in the public Device model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LANTALIA = ZeusApi.LANTALIA;

namespace ZeusApi
{
    public static class DeviceExtensions
    {
        public static async Task<Device> GetDeviceAsync(this ZeusClient client, string deviceId)
        {
            var parameters = new Dictionary<string, string>() {
                { "deviceid", deviceId }
            };

            LANTALIA.DeviceResponse response = await client.LantaliaPostAsync<LANTALIA.DeviceResponse>("getdevice", parameters);
            // The Device constructor reads response.Data right away, so a reply without Data
            // throws a NullReferenceException here.
            return new Device(response.Data);
        }
    }
}
