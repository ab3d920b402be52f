/*
 * Work is handed a completion delegate to call with its result, which reaches CallBack.
 */
using System;

namespace Prisarex.AstronomyV2.UI.Controls.Custom.ThreadQueue.Models
{
    public class ThreadQueueItem
    {
        public Action<Action<object>> Work { get; set; }
        public Action<object> CallBack { get; set; }
    }
}
