using System;
using VideoOS.Platform.DriverFramework.Definitions;

namespace IPADriver
{
    /// <summary>
    /// Collection of global GUIDs. Or instances that provides data that is commonly going to be used
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The Product1 is the device as it is recognized by the driver framework
        /// </summary>
        public static readonly ProductDefinition Product1 = new ProductDefinition()
        {
            Id = new Guid("7b54d432-588f-4275-bc8f-6fb2605c0486"),
            Name = "IPA Driver",
        };

        /// <summary>
        /// The unique driverId of the this driver
        /// </summary>
        public static readonly Guid DriverId = new Guid("73af4803-d2ee-4f50-8cc0-04a820f37327");

        /// <summary>
        /// The tamper input, this is named a structural input becasue it can not be used as an ordinary input.
        /// </summary>
        public static readonly Guid TamperInput = new Guid("90fb97ec-9ca5-4841-a4be-3711fbf4e97f");

        /// <summary>
        /// The temperature input, this is named a structural input becasue it can not be used as an ordinary input.
        /// </summary>
        public static readonly Guid TemperatureInput = new Guid("1c47a03f-9dcc-4420-8389-8c1ddc06ad64");

        /// <summary>
        /// The first digital input on the device
        /// </summary>
        public static readonly Guid Input1Id = new Guid("8b98f5b2-ec86-4a44-8a8f-98ceb376ed81");

        /// <summary>
        /// The second digital input on the device
        /// </summary>
        public static readonly Guid Input2Id = new Guid("f909b77a-117a-4ae7-8c44-bacdc1e2a488");

        /// <summary>
        /// The third digital input on the device
        /// </summary>
        public static readonly Guid Input3Id = new Guid("62d73974-2516-4ef8-a8e4-7d73232149a1");

        /// <summary>
        /// The fourth digital input on the device
        /// </summary>
        public static readonly Guid Input4Id = new Guid("43e768bc-c150-4a1d-b79d-f89a0c83b5c1");

        /// <summary>
        /// The first digital output on the device
        /// </summary>
        public static readonly Guid Output1Id = new Guid("cf3f4e83-5236-45f1-95a2-5726e53192a3");
        /// <summary>
        /// The second digital output on the device
        /// </summary>
        public static readonly Guid Output2Id = new Guid("68f3b657-7964-4106-afdc-7fdb2d90bd7a");
        /// <summary>
        /// The third digital output on the device
        /// </summary>
        public static readonly Guid Output3Id = new Guid("aa7c8ff0-83be-49ce-a2c3-e2147364cfd5");
    }
}
