/*
 * Wraps four stored procedures of the PCK_POR_CHAT package. Two list chat channels, one for a
 * student id and one for a teacher id within a domain. A third creates a channel and returns its
 * name, and the fourth records a channel's last message. Each method names its procedure, sets its
 * named parameters and runs it through the base class. The listing methods then map the resulting
 * DataTable into chatChannelList items.
 */
using System.Collections.Generic;
using System;
using fentera.models;
using fentera.entity;
using fentera.interfaces;
using System.Data;



namespace fentera.negocio
{

    public class chat : BaseNegocio, ichat
    {
        /// <summary>
        /// Returns an empty, non-null list when the procedure yields no rows. Otherwise
        /// chatChannelList.CreateAlunoChatChannelList converts every row. Any exception propagates
        /// to the caller.
        /// </summary>
        public List<chatChannelList> listar_aluno_chatChannel(long id_aluno)
        {
            try
            {

                List<chatChannelList> dados = new List<chatChannelList>();

                DataTable listaAlunos = get_chat_channel_aluno(id_aluno);

                if (listaAlunos.Rows.Count > 0)
                {

                    dados = chatChannelList.CreateAlunoChatChannelList(listaAlunos);

                }

                return dados;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private DataTable get_chat_channel_aluno(long id_aluno)
        {

            try
            {
                string strProc = "PCK_POR_CHAT.ALUNO_CHATCHANNEL";
                //limpa a lista de parametros
                DB.ParameterClear();
                //seta os parametros
                DB.ParameterAdd("id", id_aluno);

                return ExecuteProc(strProc);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Follows the same flow as listar_aluno_chatChannel, and the teacher rows go through the
        /// same CreateAlunoChatChannelList converter. Both procedures therefore have to return the
        /// columns that converter reads.
        /// </summary>
        public List<chatChannelList> listar_professor_chatChannel(long professorId, long dominio)
        {
            try
            {

                List<chatChannelList> dados = new List<chatChannelList>();

                DataTable listaAlunos = get_chat_channel_professor(professorId, dominio);

                if (listaAlunos.Rows.Count > 0)
                {

                    dados = chatChannelList.CreateAlunoChatChannelList(listaAlunos);

                }

                return dados;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Binds both the teacher id and the domain id, so the procedure can restrict the channels
        /// to that domain.
        /// </summary>
        private DataTable get_chat_channel_professor(long professorId, long dominio)
        {

            try
            {

                string strProc = "PCK_POR_CHAT.PROFESSOR_CHATCHANNEL";
                //limpa a lista de parametros
                DB.ParameterClear();
                //seta os parametros
                DB.ParameterAdd("ID", professorId);
                DB.ParameterAdd("ID_DOMINIO", dominio);

                return ExecuteProc(strProc);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Returns only the CHANNEL_NOME column of the first result row. An empty result makes
        /// Rows[0] throw, and this method has no try block of its own.
        /// </summary>
        public string criar_chat_channel(criarChatChannel model)
        {

            string strProc = "PCK_POR_CHAT.CRIAR_CHAT_CHANNEL";
            //limpa a lista de parametros
            DB.ParameterClear();
            //seta os parametros
            DB.ParameterAdd("id_professor", model.ID_PROFESSOR);
            DB.ParameterAdd("id_aluno", model.ID_ALUNO);
            DB.ParameterAdd("id_turma", model.ID_TURMA);
            DB.ParameterAdd("is_group", model.IS_GROUP);

            var dt = ExecuteProc(strProc);
            return Convert.ToString(dt.Rows[0]["CHANNEL_NOME"]);

        }

        /// <summary>
        /// Sends the channel id, channel name and message text to the procedure and reads no result
        /// rows.
        /// </summary>
        public void atualizar_last_message(atualizarLastMsg _model)
        {
            string strProc = "PCK_POR_CHAT.ATUALIZAR_LAST_MESSAGE";
            //limpa a lista de parametros
            DB.ParameterClear();
            //seta os parametros

            DB.ParameterAdd("ID_CHANNEL", _model.ID_CHANNEL);
            DB.ParameterAdd("CHANNEL_NOME", _model.CHANNEL_NOME);
            DB.ParameterAdd("MESSAGE", _model.MESSAGE);

            ExecuteNonQueryProc(strProc);


        }



    }

}
