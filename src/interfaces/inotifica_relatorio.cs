/*
 * Four read members: listar and listarDetalhe return lists, while tabela and tabelaDetalhe return
 * one tb_notifica_relatorio; only the Detalhe pair take an id.
 */
using System.Collections.Generic;
using System.Data;
using fentera.entity;

namespace fentera.interfaces
{
    public interface inotifica_relatorio
    {
        List<tb_notifica_relatorio> listar();
        List<tb_notifica_relatorio> listarDetalhe(long id);
        tb_notifica_relatorio tabela();
        tb_notifica_relatorio tabelaDetalhe(long id);
    }
}
