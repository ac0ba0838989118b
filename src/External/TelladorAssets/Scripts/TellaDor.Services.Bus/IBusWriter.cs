/*
 * Each Write call pushes the implementer's current values to the data bus.
 */
using System;

namespace TellaDor.Services.Bus
{
    public interface IBusWriter : IDisposable
    {
        void Write();
    }
}
