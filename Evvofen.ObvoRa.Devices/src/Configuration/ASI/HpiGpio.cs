namespace Evvofen.ObvoRa.Devices.Configuration.ASI
{
    /// <summary>
    /// HPI object types. Aiolr1522 looks up the adapter's "GPIO" block by this type.
    /// </summary>
    public enum HpiObjectTypes : uint
    {
        HPI_OBJ_GPIO = 9
    };

    /// <summary>
    /// Entity types of the GPIO block's parameter values, passed as the type of
    /// HPI_Object_GetValue/SetValue: "V/G Pin Function" is one 4-byte integer, "Outputs" and
    /// "Inputs" are one octet per pin ('T' on, 'F' off, 'x' unchanged).
    /// </summary>
    public enum HpiGpioValue : uint
    {
        HPI_GPIO_VALUE = EntityType.entity_type_int,
        HPI_GPIO_OUTPUTS = EntityType.entity_type_octet
    };
}
