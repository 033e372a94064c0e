/*
 * Declares a single member, sync_triggered, which takes no arguments and returns a long.
 */
using System.Data;
using System;
using fentera.comum;

namespace fentera.interfaces
{
    public interface idbsite
    {
        long sync_triggered();
    }
}
