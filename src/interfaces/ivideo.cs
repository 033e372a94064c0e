/*
 * Contract for video records: add_video takes and returns a tb_video_recordings, listar pages
 * Video items by pageNo and an orderBy code, and detail reads one by an int id. delete takes a
 * long id and answers a string.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface ivideo
    {
        tb_video_recordings add_video(tb_video_recordings _addvideomodel);
        WISELista<fentera.entity.Video> listar(fentera.entity.Video video, Int32 pageNo, Int32 orderBy);
        WISESelect selectlistOrdenacao();
        tb_video_recordings detail(int id);
        string delete(long id);
        /// <summary>
        /// One member for both directions, chosen by is_publish, answering an int.
        /// </summary>
        int publish_unpublish(long video_id, long updated_by, Boolean is_publish);
        List<VideoAluno> listar_video_aluno(long alunoId, string searchText,int page);
        /// <summary>
        /// Besides the video id, also takes is_complete_viewed and the id_aluno.
        /// </summary>
        int update_view_count(long id_video, bool is_complete_viewed, long id_aluno);
    }
}
