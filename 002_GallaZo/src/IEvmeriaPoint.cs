using System.Collections.Generic;

using Tormero;
using Tormero.Core;

namespace GallaZo
{
    /// <summary>
    /// LinkedFiles is settable, so callers may replace the whole list, not just edit it.
    /// </summary>
    public interface IEvmeriaPoint : IPoint, ILocation, IGeodeticLocation, IDrawable, IDisplayItemCollection
    {
        bool Visible { get; }
        List<FileDetails> LinkedFiles { get; set; }
    }
}
