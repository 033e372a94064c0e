/*
 * Drives one video through the video class end to end. It is added at a level whose class has a
 * teacher and a student, then listed by title and teacher, read in detail, published, viewed by
 * the student and deleted.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class videoTests
    {
        [Fact]
        public void a_video_is_added_paged_detailed_published_viewed_listed_for_a_student_and_deleted()
        {
            long nivel = Banco.novoId(), turma = Banco.novoId(), aluno = Banco.novoId(), professor = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL) VALUES (" + nivel + ", 'N" + nivel + "')");
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL, ID_PROFESSOR) VALUES (" + turma + ", 'T', " + nivel + ", " + professor + ")");
            Banco.sql("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (" + aluno + ", " + turma + ")");
            video v = new video();

            // add_video returns the stored row with its new ID, which every later call uses.
            tb_video_recordings a = v.add_video(new tb_video_recordings() { TITLE = "A aula", ACCESS_LEVEL = (int)nivel, MEDIA_NAME = "a.mp4" });
            tb_video_recordings b = v.add_video(new tb_video_recordings() { TITLE = "B aula", ACCESS_LEVEL = (int)nivel, MEDIA_NAME = "b.mp4" });
            WISELista<Video> pagina = v.listar(new Video() { titulo = "aula", id_professor = professor }, 0, 2);
            // Both videos match "aula" for this teacher's level, and b is listed before a.
            Assert.Equal(new[] { b.ID, a.ID }, pagina.list.Select(x => x.id));
            Assert.Equal(2, pagina.paginacao.total);
            Assert.Equal("a.mp4", v.detail((int)a.ID).MEDIA_NAME);

            // A video that has not been published is not listed for the student.
            Assert.Empty(v.listar_video_aluno(aluno, "aula", 1));
            v.publish_unpublish(a.ID.Value, 1, true);
            v.update_view_count(a.ID.Value, true, aluno);
            // One recorded view by the student gives qt_views 1.
            Assert.Equal(1, v.listar_video_aluno(aluno, "aula", 1).Single().qt_views);

            // delete returns the media file name of the removed row. Afterwards even an empty
            // title filter finds nothing for the student.
            Assert.Equal("a.mp4", v.delete(a.ID.Value));
            Assert.Empty(v.listar_video_aluno(aluno, "", 1));
        }
    }
}
