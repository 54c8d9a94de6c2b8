namespace RepairMachine
{
    /// <summary>
    /// 可被鼠标射线点中的物体（RayManagerComponent 点中后调用）。
    /// </summary>
    public interface IRayable
    {
        void ReveiveRay();
    }
}
