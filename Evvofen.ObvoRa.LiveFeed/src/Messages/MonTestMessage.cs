namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    /// <summary>
    /// A monitor test message, for a PowerLogic Pro or iP-RDAx4.
    /// </summary>
    public class MonTestMessage
    {
        /// <summary>
        /// The name of the point on the device this point corresponds to.
        /// </summary>
        public string PointName { get; set; }
        /// <summary>
        /// The ID of the zone where the device is located.
        /// </summary>
        public int ZoneID { get; set; }
        /// <summary>
        /// The device ID of the device performing the test.
        /// </summary>
        public int DeviceID { get; set; }
        /// <summary>
        /// The sequence number of the current test (0-3)
        /// </summary>
        public byte Sequence { get; set; }
        /// <summary>
        /// The value measured in the test (in dBu)
        /// </summary>
        public double? TestValue { get; set; }
        /// <summary>
        /// The value the test is setting the point at (in dBu)
        /// </summary>
        public double? SetValue { get; set; }
    }
}
