/*
 * Runs the library end to end: it logs in to get a session, gives that session to a blog object
 * and to a calendar object with setsessao, saves one record through each, reads it back by the id
 * that salvar returned, and prints it. A failed login ends the run with exit code 1 and a full run
 * ends with 0.
 */
using System;
using fentera.entity;
using fentera.negocio;

namespace fentera.Example
{
    /// <summary>
    /// Logs in as the first administrator, saves a blog post and a calendar event, and prints them
    /// as the library lists them back.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            FcmStandIn.FcmStandIn.Registrar();

            tb_seg_sessao sessao = new seg_sessao().login("admin", "admin", "127.0.0.1", 1, 0, 0);
            // A null session means the login did not succeed, so the example stops here before it
            // touches any data.
            if (sessao == null)
            {
                Console.WriteLine("Login failed: run db/setup.sh first.");
                return 1;
            }
            Console.WriteLine("Logged in as " + sessao.DS_NOME + ", passport " + sessao.ID_PASSAPORTE);

            blog b = new blog();
            b.setsessao(sessao);
            // The id that salvar returns is the key passed to listar on the next line.
            long idBlog = b.salvar(new tb_blog() { DS_TITULO = "Welcome back", DS_DESCR = "The new term starts on Monday", FL_ATIVO = true });
            tb_blog post = b.listar(idBlog);
            Console.WriteLine("Blog post " + post.ID_BLOG + ": " + post.DS_TITULO + " - " + post.DS_DESCR + " (changed " + post.DH_ALT + ")");

            calendario c = new calendario();
            c.setsessao(sessao);
            // The event date is a week after today, passed as dd/MM/yyyy text rather than as a
            // DateTime.
            string dia = DateTime.Today.AddDays(7).ToString("dd/MM/yyyy");
            long idEvento = c.salvar(new tb_calendario() { DT_EVENTO_TEXT = dia, DS_EVENTO = "Parents' meeting", ID_SITUACAO = 1, CD_TIPO = 1 });
            tb_calendario evento = c.listar(idEvento);
            // Day, month and year are printed from three separate fields of the listed event, not
            // from the text the event was saved with.
            Console.WriteLine("Calendar event " + evento.ID_CALENDARIO + ": " + evento.DS_EVENTO + " on " + evento.NR_DIA + "/" + evento.NR_MES + "/" + evento.NR_ANO);
            return 0;
        }
    }
}
