using Tormero.Line;
using SurveyFileDll;

namespace GallaZo
{
    /// <summary>
    /// Map layer for a survey file; the name and ID can only be set here or by a subclass, while
    /// visibility can be toggled from outside.
    /// </summary>
    public class EvmeriaLayerSurveyFile : IEvmeriaLayer
    {
        public EvmeriaLayerSurveyFile(string name, bool visible, DbId id)
        {
            Name = name;
            Visible = visible;
            LayerId = id;
        }

        public string Name { get; protected set; }
        public bool Visible { get; set; }
        public DbId LayerId { get; protected set; }

    }
}
