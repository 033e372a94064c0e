using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class alunoTests
    {
        [Fact]
        public void pick_lists_read_languages_levels_and_classes()
        {
            long idioma = Banco.novoId(), nivel = Banco.novoId(), turma = Banco.novoId();
            Banco.sql("INSERT INTO TB_ACCESS_IDIOMAS (CODIGO, IDIOMA) VALUES (" + idioma + ", 'Inglês " + idioma + "')");
            Banco.sql("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL, IDIOMA) VALUES (" + nivel + ", 'Nível " + nivel + "', " + idioma + ")");
            Banco.sql("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL, STATUS) VALUES (" + turma + ", 'Turma " + turma + "', " + nivel + ", 'N')");

            aluno a = new aluno();
            Assert.Contains(a.selectlistAccess("IDIOMA"), s => s.value == idioma.ToString() && s.text == "Inglês " + idioma);
            Assert.Contains(a.selectlistAccess("NIVEL"), s => s.value == idioma + "_" + nivel);
            Assert.Contains(a.selectlistAccess("NIVEL2"), s => s.value == nivel.ToString());
            Assert.Contains(a.selectlistAccess("TURMA2"), s => s.value == turma.ToString());
            Assert.Contains(a.selectlistAccess(null), s => s.value == idioma + "_" + nivel + "_" + turma && s.text == "Turma " + turma);
            Assert.Equal(new[] { turma.ToString() }, a.turmaListNivalwise((int)nivel).Select(s => s.value));
            Assert.Contains(a.selectlistCurso(), s => s.value == turma.ToString());
            Assert.Contains(a.selectlistSituacao(), s => s.value == "1");
        }
    }
}
