/*
 * Tests seg_usuario_permissao, which reads and writes per-user permission flags. A read returns
 * every row of TB_SEG_PERMISSAO for a user, with that user's grants from TB_SEG_USUARIO_PERMISSAO
 * merged in. A permission with no grant reads as all-false action flags. FL_APROVAR_ATIVO follows
 * the permission's own column. Saving replaces the flags, so a later save that omits a flag clears
 * it.
 */
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class seg_usuario_permissaoTests
    {
        [Fact]
        public void listar_gives_every_permission_with_what_the_user_was_given_and_one_permission()
        {
            long usuario = Banco.novoId(), dada = Banco.novoId(), outra = Banco.novoId();
            Banco.sql("INSERT INTO TB_SEG_USUARIO (ID_USUARIO, DS_NOME) VALUES (" + usuario + ", 'Nome " + usuario + "')");
            // The two permissions differ in FL_APROVAR_ATIVO, 1 and 0, so the read can show that
            // value being carried through.
            Banco.sql("INSERT INTO TB_SEG_PERMISSAO (ID_PERMISSAO, DS_PERMISSAO, FL_APROVAR_ATIVO) VALUES ("
                + dada + ", 'Permissão " + dada + "', 1), (" + outra + ", 'Permissão " + outra + "', 0)");
            Banco.sql("INSERT INTO TB_SEG_USUARIO_PERMISSAO (ID_USUARIO, ID_PERMISSAO, FL_CONSULTAR, FL_ALTERAR) VALUES (" + usuario + ", " + dada + ", 1, 1)");

            seg_usuario_permissao p = new seg_usuario_permissao();
            var lista = p.listar(usuario).list;
            // Every row carries the requested user's id, including permissions the user was never
            // given.
            Assert.All(lista, x => Assert.Equal(usuario, x.ID_USUARIO));
            vw_seg_usuario_permissao sem = lista.Single(x => x.ID_PERMISSAO == outra);
            Assert.Equal("Permissão " + outra, sem.DS_PERMISSAO);
            Assert.False(sem.FL_CONSULTAR || sem.FL_ALTERAR || sem.FL_APROVAR_ATIVO);
            // FL_CONSULTAR_ATIVO reads true although the insert set no value for it.
            Assert.True(sem.FL_CONSULTAR_ATIVO);

            vw_seg_usuario_permissao com = p.listar(usuario, dada);
            Assert.Equal(dada, com.ID_PERMISSAO);
            Assert.True(com.FL_CONSULTAR && com.FL_ALTERAR && com.FL_APROVAR_ATIVO);
            // Flags the grant row did not set read as false.
            Assert.False(com.FL_INCLUIR || com.FL_CHECAR_DOC);
            // A permission id that does not exist gives null.
            Assert.Null(p.listar(usuario, Banco.novoId()));
        }
    

        [Fact]
        public void salvar_gives_and_changes_a_permission_read_back_through_listar()
        {
            long usuario = Banco.novoId(), permissao = Banco.novoId();
            Banco.sql("INSERT INTO TB_SEG_USUARIO (ID_USUARIO, DS_NOME) VALUES (" + usuario + ", 'Nome " + usuario + "')");
            Banco.sql("INSERT INTO TB_SEG_PERMISSAO (ID_PERMISSAO, DS_PERMISSAO) VALUES (" + permissao + ", 'P')");
            seg_usuario_permissao p = new seg_usuario_permissao();
            p.setsessao(seg_sessaoTests.admin());

            p.salvar(new vw_seg_usuario_permissao() { ID_USUARIO = usuario, ID_PERMISSAO = permissao, FL_CONSULTAR = true, FL_INCLUIR = true });
            Assert.True(p.listar(usuario, permissao).FL_INCLUIR);

            // This save leaves FL_INCLUIR unset, and the read afterwards expects it false, so each
            // save writes every flag.
            p.salvar(new vw_seg_usuario_permissao() { ID_USUARIO = usuario, ID_PERMISSAO = permissao, FL_CONSULTAR = true });
            vw_seg_usuario_permissao salva = p.listar(usuario, permissao);
            Assert.True(salva.FL_CONSULTAR);
            Assert.False(salva.FL_INCLUIR);
        }
    }
}
