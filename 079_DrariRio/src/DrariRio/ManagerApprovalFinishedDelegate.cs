/*
 * A callback that receives approval-finished args carrying a caller-chosen context type.
 */
namespace DrariRio
{
    public delegate void ManagerApprovalFinishedDelegate<TContext>(ManagerApprovalFinishedArgs<TContext> args);
}
