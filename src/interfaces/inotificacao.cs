/*
 * Contract for tb_notificacao with the listar and salvar shape of inotifica_msg, plus two
 * WISESelect option lists and sending members. enviar and enviar_porturma take their recipients as
 * one string, IDS_ALUNO or IDS_TURMA, together with a DH_ENVIO, while enviar_nadata takes no
 * argument.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System;
using fentera.comum;
using fentera.entity;

namespace fentera.interfaces
{
    public interface inotificacao
    {
        WISESelect selectlistSituacao();
        WISESelect selectlistOrdenacao();
        tb_notificacao listar(long ID);
        WISELista<tb_notificacao> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notificacao notificacao = null);
        List<tb_notificacao> listar(long ID_ALUNO, DateTime DH_REF);
        long salvar(tb_notificacao notificacao);
        long lida(long ID_ALUNO, long ID_NOTIFICACAO);
        long enviar(long ID_NOTIFICACAO, string IDS_ALUNO, DateTime DH_ENVIO);
        long enviar_porturma(long ID_NOTIFICACAO, string IDS_TURMA, DateTime DH_ENVIO);
        long enviar_nadata();
        /// <summary>
        /// sendOneMessage and sendNotification answer a bool, unlike the enviar members, which
        /// answer a long.
        /// </summary>
        bool sendOneMessage(long ID_ALUNO, string DS_MENSAGEM);
        bool sendNotification(long ID_NOTIFICACAO, string DS_MENSAGEM);
        /// <summary>
        /// Pages by an int page and returns Notificacao objects rather than tb_notificacao rows.
        /// </summary>
        List<Notificacao> listar_notificacao(long id_aluno, DateTime dt_ref,int page);
    }
}
