namespace JalriTec
{
    /// <summary>
    /// A character that can take the equipment of an EquipmentHolder.
    /// </summary>
    public interface IEquipable
    {
        void setEquipment(Equipment equipment);
    }
}
