/*
 * Checks chat channels against rows written straight into the database: a teacher tied to a user
 * of domain 7, and a student enrolled in a class. Creating a channel twice with the same teacher,
 * student and class gives back the same name, while a group channel for the class gets a name of
 * its own. Both channels reach the student's list and the teacher's list for domain 7, and a last
 * message stored on one is read back from the student's list.
 */
using System.Linq;
using fentera.models;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class chatTests
    {
        [Fact]
        public void a_channel_is_created_once_listed_for_student_and_teacher_and_keeps_its_last_message()
        {
            long professor = Banco.novoId(), usuario = Banco.novoId(), aluno = Banco.novoId(), turma = Banco.novoId();
            Banco.sql("INSERT INTO TB_SEG_USUARIO (ID_USUARIO, ID_DOMINIO, DS_NOME) VALUES (" + usuario + ", 7, 'P')");
            Banco.sql("INSERT INTO TB_PROFESSOR (ID_PROFESSOR, DS_NOME, ID_USUARIO) VALUES (" + professor + ", 'Prof', " + usuario + ")");
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + aluno + ", " + turma + ")");
            chat c = new chat();

            string nome = c.criar_chat_channel(new criarChatChannel() { ID_PROFESSOR = professor, ID_ALUNO = aluno, ID_TURMA = turma });
            Assert.Equal(nome, c.criar_chat_channel(new criarChatChannel() { ID_PROFESSOR = professor, ID_ALUNO = aluno, ID_TURMA = turma }));
            string grupo = c.criar_chat_channel(new criarChatChannel() { ID_PROFESSOR = professor, ID_TURMA = turma, IS_GROUP = true });
            Assert.NotEqual(nome, grupo);

            Assert.Equal(new[] { grupo, nome }.OrderBy(x => x), c.listar_aluno_chatChannel(aluno).Select(x => x.CHANNEL_NOME).OrderBy(x => x));
            Assert.Equal(2, c.listar_professor_chatChannel(professor, 7).Count);
            // The teacher's user belongs to domain 7, so asking with domain 8 finds no channel.
            Assert.Empty(c.listar_professor_chatChannel(professor, 8));

            chatChannelList canal = c.listar_aluno_chatChannel(aluno).Single(x => x.CHANNEL_NOME == nome);
            c.atualizar_last_message(new atualizarLastMsg() { ID_CHANNEL = canal.ID_CHANNEL.Value, CHANNEL_NOME = nome, MESSAGE = "Oi" });
            Assert.Equal("Oi", c.listar_aluno_chatChannel(aluno).First().LAST_MESSAGE);
        }
    }
}
