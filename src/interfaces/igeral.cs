/*
 * Declares WISESelect option lists and getCEP, which takes a cd_cep string and returns a
 * WISEEndereco.
 */
using System.Web;
using System;

namespace fentera.interfaces
{
    public interface igeral
    {
        fentera.entity.WISESelect selectlistDominio();
        fentera.entity.WISESelect selectlistUF();
        fentera.entity.WISESelect selectlistTipoPessoa();
        fentera.entity.WISEEndereco getCEP(string cd_cep);
    }
}
