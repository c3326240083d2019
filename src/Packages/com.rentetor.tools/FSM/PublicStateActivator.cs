namespace Rentetor.Tools.FSM
{
    /// <summary>A state activator called from code (admin menus, other controllers) through <see cref="StateActivator.RequestNextState"/>.</summary>
    public class PublicStateActivator : StateActivator
    {
    }
}
