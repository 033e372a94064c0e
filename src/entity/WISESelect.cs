/*
 * A List of SelectValue given its own name and marked serializable; it adds no members.
 */
using System;
using System.Collections.Generic;

namespace fentera.entity
{
    [Serializable]
    public class WISESelect : List<SelectValue>
    {
    }
}
