/*
 * Contract over tb_mytext, tb_mytext_turma and tb_mytext_mensagem. It has two liberar members
 * returning long, listings keyed by codigo_turma or by id_aluno and id_turma, two
 * obtem_texto_corrigir overloads, a list of messages, and four writes of one tb_mytext_mensagem
 * that each return a long.
 */
using System.Collections.Generic;
using System.Data;
using fentera.entity;

namespace fentera.interfaces
{
    public interface itexto_aluno
    {
        long liberar_aluno(tb_mytext_aluno mytext_aluno);
        long liberar_turma(long id_memo_texto, long codigo_turma);
        WISELista<tb_mytext> listar(long codigo_turma, string descricao);
        WISELista<tb_mytext_turma> listar_liberacao(long codigo_turma);
        WISELista<tb_mytext_turma> listar_liberacao(long codigo_turma, string filtroMyText);
        WISELista<tb_mytext> listar_aluno(long codigo_turma);
        /// <summary>
        /// capturar is the only void member here, so it gives the caller no result.
        /// </summary>
        void capturar(long id_aluno, long id_memo_texto);
        WISELista<tb_mytext> listar_correcao(long id_aluno, long id_turma, string filtroMyText);
        tb_mytext_mensagem obtem_texto_corrigir(long id_aluno, long id_memo_texto);
        /// <summary>
        /// This overload finds the message by id_msg alone, whereas the one above needs id_aluno
        /// and id_memo_texto.
        /// </summary>
        tb_mytext_mensagem obtem_texto_corrigir(long id_msg);
        List<tb_mytext_mensagem> obtem_lista_mensagens_texto(long id_aluno, long id_memo_texto, long id_turma);
        long salvar_texto_corrigido(tb_mytext_mensagem texto);
        long enviar_texto_corrigido(tb_mytext_mensagem texto);
        long enviar_mensagem(tb_mytext_mensagem texto);
        long finalizar_texto_mensagem(tb_mytext_mensagem texto);
    }
}
