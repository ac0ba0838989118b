/*
 * Empty class kept only as an obsolete marker; referencing it triggers a compiler warning.
 */
using System;

namespace TellaDor.HUD
{
    [Obsolete("Not used core 2.0")]
    public class GenericMainMenuComponent
    {
    }
}
