/*
 * Declares an empty business class that gets all its behaviour from BaseNegocio and implements
 * inivel.
 */
using ralvelin.com.conexao;
using fentera.interfaces;
using fentera.entity;

namespace fentera.negocio
{
    public class nivel : BaseNegocio, inivel
    {
    }
}
