namespace TelteBex
{
    /// <summary>
    /// What AssignDrawer does with a drawer; the value goes to the POS as a number. No part names
    /// a member yet.
    /// </summary>
    public enum DrawerActions
    {
    }
}
