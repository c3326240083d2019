using System;

namespace Rentetor.Tools.GUI
{
    /// <summary>An <see cref="IUpdateable{T}"/> calling plain Actions.</summary>
    public interface IUpdateable : IUpdateable<Action>
    {
    }
}
