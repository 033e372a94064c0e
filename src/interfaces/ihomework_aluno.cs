/*
 * Declares the contract for tb_homework data keyed by Int64 ids: liberar_ calls returning long,
 * listings wrapped in WISELista, a resumo lookup returning tb_memoclass_aluno_resumo, and obtem_
 * and enviar_mensagem calls for tb_homework_mensagem.
 */
using System.Collections.Generic;
using System.Data;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface ihomework_aluno
    {
        long liberar_aluno(tb_homework_aluno homework_aluno);
        long liberar_turma(Int64 id_memo_texto, Int64 codigo_turma);
        WISELista<tb_homework> listar(Int64 codigo_turma, string descricao);
        WISELista<tb_homework_turma> listar_liberacao(Int64 codigo_turma);
        /// <summary>
        /// The two listar_liberacao overloads differ only by the extra filtroMyText string.
        /// </summary>
        WISELista<tb_homework_turma> listar_liberacao(Int64 codigo_turma, string filtroMyText);
        tb_memoclass_aluno_resumo buscar_resumo_aluno(Int64 ID_ALUNO, Int64 ID_TURMA);
        WISELista<tb_homework> listar_aluno(Int64 codigo_turma);
        long liberar_homework_turma(Int64 id_memo_homework, Int64 codigo_turma);
        long liberar_homework_aluno(tb_homework_aluno homework_aluno);
        WISELista<tb_homework_pacote_exercicio> listar_exercicio_pacote(Int64 id_pacote);
        /// <summary>
        /// Takes id_pacote, id_exercicio and id_aluno in that order; all three are Int64, so
        /// swapped arguments still compile.
        /// </summary>
        long liberar_homework_aluno_exercicio(Int64 id_pacote, Int64 id_exercicio, Int64 id_aluno);
        tb_homework_aluno obtem_homework_corrigir(Int64 id_aluno, Int64 id_memo_homework, Int64 id_turma);
        /// <summary>
        /// Returns a nullable Int64, so an implementation can report no value with null rather than
        /// a sentinel.
        /// </summary>
        Int64? obtem_homework_nota_corrigir(Int64 id_aluno, Int64 id_memo_homework, Int64 id_turma);
        WISELista<tb_homework> listar_homework_correcao(Int64 id_aluno, Int64 id_turma, string titulo);
        List<tb_homework_mensagem> obtem_lista_mensagens_homework(Int64 id_aluno, Int64 id_memo_homework, Int64 id_turma);
        Int64 enviar_mensagem(tb_homework_mensagem homework);
    }
}
