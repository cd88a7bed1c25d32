/*
 * Holds the application-wide run mode and trace flag as a bindable object and broadcasts each mode
 * change through Prism's event aggregator. The first instance constructed registers itself
 * atomically as the shared Instance. Any later construction returns early and is never
 * initialized.
 */
using Prism.Events;
using Prism.Mvvm;
using System.Threading;

namespace SelCommon.Models
{
    public class ExecuteProgramInfo : BindableBase
    {
        private static ExecuteProgramInfo instance;
        public static ExecuteProgramInfo Instance { get { return ExecuteProgramInfo.instance; } }
        EventAggregator.Mode mode;
        bool isTraceOn;
        IEventAggregator eventAggregator;

        #region public property
        /// <summary>
        /// アプリが実行しているモードを設定するプロパティ値の get/set で EventAggregator.SwichModeEvent の 
        /// Publish メソッドで通知する処理を含んでいます
        /// </summary>
        public EventAggregator.Mode Mode
        {
            get { return mode; }
            set
            {
                // SetProperty returns true only when the value actually differs, so assigning the
                // current mode again publishes no SwichModeEvent.
                if (SetProperty(ref mode, value))
                {
                    eventAggregator.GetEvent<EventAggregator.SwichModeEvent>().Publish(Mode);
                }
            }
        }

        /// <summary>
        /// プロジェクトを開いたときにRunモードに再接続させたいときにtrueを指定し
        /// オープン時にRunモードを復帰させる
        /// </summary>
        public bool IsReopenIntoRunMode { get; set; }

        public bool IsTraceOn
        {
            get { return isTraceOn; }
            set { SetProperty(ref isTraceOn, value); }
        }
        #endregion

        /// <summary>
        /// Modeは初期値に0：Initialize が設定される
        /// </summary>
        /// <param name="eventAggregator"></param>
        public ExecuteProgramInfo(IEventAggregator eventAggregator)
        {
            // CompareExchange stores this only while instance is still null, so exactly one object
            // wins even if two threads construct at the same time.
            if (Interlocked.CompareExchange(ref instance, this, null) != null)
            {
                return;
            }

            // The aggregator must be stored before Mode is assigned, because the Mode setter
            // publishes through it whenever the value changes.
            this.eventAggregator = eventAggregator;
            Mode = EventAggregator.Mode.Initialize;
            IsTraceOn = true;
        }
    }
}
