/*
 * Contract over tb_recording_aluno, tb_recording_turma and tb_recording_mensagem. It has two
 * liberar members, one for a single tb_recording_aluno and one for an id_memo_recording and
 * codigo_turma, listings keyed by codigo_turma or by id_aluno and id_turma, one read of a
 * tb_recording_aluno, and a send and a list of messages.
 */
using System.Collections.Generic;
using System.Data;
using fentera.entity;

namespace fentera.interfaces
{
    public interface irecording_aluno
    {
        long liberar_recording_aluno(tb_recording_aluno recording_aluno);
        long liberar_recording_turma(long id_memo_recording, long codigo_turma);
        WISELista<tb_recording_turma> listar_recording_liberacao(long codigo_turma);
        /// <summary>
        /// Same as the overload above, plus a filtroMyText string.
        /// </summary>
        WISELista<tb_recording_turma> listar_recording_liberacao(long codigo_turma, string filtroMyText);
        WISELista<fentera.entity.tb_recording> listar_recording_aluno(long codigo_turma);
        WISELista<tb_recording> listar_recording_correcao(long id_aluno, long id_turma, string filtroMyText);
        /// <summary>
        /// Takes the same id_aluno, id_memo_recording and id_turma triple as
        /// obtem_lista_mensagens_recording.
        /// </summary>
        tb_recording_aluno obtem_recording_corrigir(long id_aluno, long id_memo_recording, long id_turma);
        long enviar_mensagem(tb_recording_mensagem recording);
        List<tb_recording_mensagem> obtem_lista_mensagens_recording(long id_aluno, long id_memo_recording, long id_turma);
    }
}
