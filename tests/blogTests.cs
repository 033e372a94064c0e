/*
 * Tests the blog business class on TB_BLOG: getting one post, paging, the active-flag filter,
 * ordering, listing by change time, and saving through an admin session. The post helper inserts a
 * post with a fresh id, the given title, active flag and change time, a description built from the
 * id and 3 likes.
 */
using System;
using System.Linq;
using fentera.entity;
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class blogTests
    {
        private static long post(string titulo, int ativo, string dhAlt)
        {
            long id = Banco.novoId();
            // dhAlt goes into the SQL as a quoted 'yyyy-MM-dd HH:mm:ss' literal for DH_ALT.
            Banco.sql("INSERT INTO TB_BLOG (ID_BLOG, DS_TITULO, DS_DESCR, FL_ATIVO, QT_LIKES, DH_ALT) VALUES (" + id + ", '" + titulo + "', 'Descr " + id + "', " + ativo + ", 3, '" + dhAlt + "')");
            return id;
        }

        [Fact]
        public void gets_one_post_and_pages_the_posts()
        {
            long id = post("Post " + Banco.novoId(), 1, "2030-01-01 10:00:00");

            blog b = new blog();
            tb_blog um = b.listar(id);
            Assert.Equal("Descr " + id, um.DS_DESCR);
            // The stored 1 reads back as true and the 3 likes as 3.
            Assert.True(um.FL_ATIVO);
            Assert.Equal(3, um.QT_LIKES);
            Assert.Null(b.listar(Banco.novoId()));

            // Filtering on the post's own id leaves one row, so paging is expected as 1, 1, 1, 1.
            WISELista<tb_blog> pagina = b.listar(new WISEPaginacao() { primeiro = 1 }, null, new tb_blog() { ID_BLOG = id });
            Assert.Equal(id, pagina.list.Single().ID_BLOG);
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { pagina.paginacao.primeiro, pagina.paginacao.ultimo, pagina.paginacao.quantidade, pagina.paginacao.total });

            // The call with no arguments is expected to include this post too.
            Assert.Contains(b.listar().list, p => p.ID_BLOG == id);
        }

        [Fact]
        public void the_active_flag_keeps_posts_with_that_flag_and_a_valid_ordering_is_used()
        {
            string titulo = "Post " + Banco.novoId();
            long ativo = post(titulo + " B", 1, "2030-01-01 10:00:00");
            long inativo = post(titulo + " A", 0, "2030-01-01 10:00:00");

            blog b = new blog();
            // FL_ATIVO = true keeps the active post and leaves out the inactive one.
            var ids = b.listar(null, null, new tb_blog() { FL_ATIVO = true }).list.Select(p => p.ID_BLOG).ToList();
            Assert.Contains(ativo, ids);
            Assert.DoesNotContain(inativo, ids);

            // Newest id first by default; by title when the ordering is valid.
            var padrao = b.listar(null, new WISEFiltro() { ordenacao = "DS_TITULO  asc" }).list.Where(p => p.DS_TITULO.StartsWith(titulo)).Select(p => p.ID_BLOG);
            // "DS_TITULO  asc" has two spaces, so it is not taken and the default applies:
            // inativo, made second with the higher id, comes first.
            Assert.Equal(new long?[] { inativo, ativo }, padrao);
            var porTitulo = b.listar(null, new WISEFiltro() { ordenacao = "TB_BLOG.DS_TITULO desc" }).list.Where(p => p.DS_TITULO.StartsWith(titulo)).Select(p => p.ID_BLOG);
            // "TB_BLOG.DS_TITULO desc" is taken, so the title ending " B" (ativo) comes before "
            // A".
            Assert.Equal(new long?[] { ativo, inativo }, porTitulo);
        }

        [Fact]
        public void lists_posts_changed_at_or_after_a_date()
        {
            string titulo = "Post " + Banco.novoId();
            // The two posts are one second apart across midnight of 1 June 2031, so the date bound
            // is inclusive from midnight and excludes anything earlier.
            long antes = post(titulo, 1, "2031-05-31 23:59:59");
            long naData = post(titulo, 1, "2031-06-01 00:00:00");

            var ids = new blog().listar(new DateTime(2031, 6, 1)).Select(p => p.ID_BLOG).ToList();
            Assert.Contains(naData, ids);
            Assert.DoesNotContain(antes, ids);
        }
    

        [Fact]
        public void salvar_inserts_then_changes_a_post_and_the_app_lists_the_active_ones()
        {
            blog b = new blog();
            b.setsessao(seg_sessaoTests.admin());
            // antes lies two seconds back, as the lower bound given to listar_blogs below.
            DateTime antes = DateTime.Now.AddSeconds(-2);
            string titulo = "Post " + Banco.novoId();
            long id = b.salvar(new tb_blog() { DS_TITULO = titulo, DS_CONTENT = "Texto", FL_ATIVO = true });
            Assert.Equal(titulo, b.listar(id).DS_TITULO);
            // The admin session's user id, 1, is expected in ID_USU_ALT.
            Assert.Equal(1L, b.listar(id).ID_USU_ALT);

            b.salvar(new tb_blog() { ID_BLOG = id, DS_TITULO = titulo + " novo", FL_ATIVO = true });
            Assert.Equal(titulo + " novo", b.listar(id).DS_TITULO);
            // After the update the post still counts as active and changed since antes, so
            // listar_blogs includes it.
            Assert.Contains(b.listar_blogs(antes).Rows.Cast<System.Data.DataRow>(), r => Convert.ToInt64(r["ID_BLOG"]) == id);

            b.salvar(new tb_blog() { ID_BLOG = id, DS_TITULO = titulo, FL_ATIVO = false });
            // Saving it with FL_ATIVO false takes it out of listar_blogs.
            Assert.DoesNotContain(b.listar_blogs(antes).Rows.Cast<System.Data.DataRow>(), r => Convert.ToInt64(r["ID_BLOG"]) == id);
        }
    }
}
