/*
 * Empty contract: inivel declares no members, so implementing it needs no code.
 */
using fentera.entity;

namespace fentera.interfaces
{
    public interface inivel
    {
    }
}
