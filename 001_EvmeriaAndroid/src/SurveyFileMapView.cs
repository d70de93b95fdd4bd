using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

using System;
using System.Collections.Generic;
using System.Threading;

using Tormero.Core;
using Tormero.Mapping;
using Tormero.DataExchange;

using GallaZo;

namespace Evmeria.Android
{
	/// <summary>
	/// Map view that draws on a background MapThread; touch gestures change MapTransformer and call
	/// Commit, and each draw copies it into CurrentTransformer first.
	/// </summary>
	public class SurveyFileMapView : SurfaceView, ISurfaceHolderCallback, ISurfaceHolderCallback2, IMap, ScaleGestureDetector.IOnScaleGestureListener, GestureDetector.IOnGestureListener
	{
		public interface IPointSearchByRegionListener
		{
			void OnPointSearchByRegion(IExtents searchRegion);
		}
		public IPointSearchByRegionListener PointSearchListener { get; set; }
		public SurveyFileMapView(Context context) : base(context)
		{
			InitMap(context);
		}
		public SurveyFileMapView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			InitMap(context);
		}
		public SurveyFileMapView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			InitMap(context);
		}
		protected void InitMap(Context context)
		{
			Holder.AddCallback(this);
			PinchDetector = new ScaleGestureDetector(context, this);
			PanDetector = new GestureDetector(context, this);

			PointIcon = BitmapFactory.DecodeResource(Context.Resources, Resource.Drawable.cone);
			SelectedPointIcon = BitmapFactory.DecodeResource(Context.Resources, Resource.Drawable.CONEPICKED);

			SmartLabelBkg = (NinePatchDrawable)Context.Resources.GetDrawable(Resource.Drawable.callout);
			SmartLabelSelectedBkg = (NinePatchDrawable)Context.Resources.GetDrawable(Resource.Drawable.label_picked);

			MainPaint = new Paint()
			{
				Color = Color.Black,
				StrokeWidth = DpToPx(1)
			};
			SmartLabelText = new Paint()
			{
				Color = Color.Black,
				TextSize = DpToPx(16)
			};

			ScaleBarPaint = new Paint()
			{
				Color = Color.Orange,
				StrokeWidth = 0
			};
			ScaleBarBackground = new Paint()
			{
				Color = Color.White,
				StrokeWidth = 0
			};

			SetBackgroundColor(new Color(255, 255, 255));

			SetZOrderOnTop(true);
		}

		public int DpToPx(int dp)
		{
			return (int)(dp * Context.Resources.DisplayMetrics.Density + 0.5);
		}

		#region Draw IMap

		protected class MapThread : Java.Lang.Thread
		{
			public AutoResetEvent DrawMapEvent { get; protected set; }
			protected SurveyFileMapView MapView { get; set; }
			protected CancellationToken Quit { get; set; }

			public MapThread(SurveyFileMapView mapView, CancellationToken quitToken)
			{
				MapView = mapView;
				Quit = quitToken;
				DrawMapEvent = new AutoResetEvent(false);
			}

			public override void Run()
			{
				// Index 0 is the quit handle, so WaitAny returns 0 once the token is cancelled and
				// the loop then ends.
				var waitHandles = new WaitHandle[] { Quit.WaitHandle, DrawMapEvent };
				while (!Quit.IsCancellationRequested)
					switch (WaitHandle.WaitAny(waitHandles))
					{
					case 0: // Quit signaled
						break;
					case 1: // Redraw requested
						// DrawMap gets the quit token so a long draw stops once the surface is
						// being destroyed.
						MapView.DrawMap(Quit);
						break;
					}

				// Drops the reference to the view so a finished thread does not keep it alive.
				MapView = null;
			}
		}
		protected MapThread DrawingThread;
		public IExtents CachedExtents;
		public double CachedScale;
		/// <summary>
		/// When no transformer exists yet, this falls back to the cached values so saving still
		/// works.
		/// </summary>
		public double ScaleToSave => MapTransformer != null ? MapTransformer.WorldToDeviceScale : CachedScale;
		public IExtents ExtentsToSave => MapTransformer != null ? MapTransformer.WorldViewPort : CachedExtents;

		public bool OnScale(ScaleGestureDetector detector)
		{
			this.Zoom(detector.ScaleFactor, new DrawPoint((int)detector.FocusX, (int)detector.FocusY));
			return true;
		}
		public bool OnScaleBegin(ScaleGestureDetector detector)
		{
			return true;
		}
		public void OnScaleEnd(ScaleGestureDetector detector)
		{
		}

		public bool OnDown(MotionEvent e)
		{
			return true;
		}
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			return true;
		}
		public void OnLongPress(MotionEvent e)
		{
		}
		public void OnShowPress(MotionEvent e)
		{
		}
		public bool OnSingleTapUp(MotionEvent e)
		{
			int[] viewCoords = new int[2];
			GetLocationOnScreen(viewCoords);
			// The zero-size box sits at the tap point, in view coordinates, because RawX and RawY
			// are screen coordinates.
			Extents searchArea = new Extents { Right = e.RawX - viewCoords[0], Left = e.RawX - viewCoords[0], Top = e.RawY - viewCoords[1], Bottom = e.RawY - viewCoords[1] };
			// Grows the tap box to a touch-sized area before it is turned into world units.
			searchArea.Inflate(-DpToPx(20), DpToPx(20));
			searchArea = MapTransformer.DeviceToWorld(searchArea) as Extents;
			var cancelSource = new CancellationTokenSource();
			int numOfResults = AppCore.Instance.DocManager.SearchPoints(searchArea, cancelSource.Token, true);
			// Exactly one hit selects that point, more than one goes to the listener, and no hit
			// clears any selection.
			if (numOfResults == 1)
			{
				SelectedPoint = AppCore.Instance.DocManager.GetPointSearchResultAt(0);
				Commit();
			}
			else if (numOfResults > 1 && PointSearchListener != null)
				PointSearchListener.OnPointSearchByRegion(searchArea);
			else if (SelectedPoint != null)
			{
				SelectedPoint = null;
				Commit();
			}
			return true;
		}
		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			// Scrolls of one pixel or less are ignored, so a jittery finger causes no redraw; Y is
			// not negated because the world Y axis runs the other way.
			if (Math.Abs(distanceX) > 1 || Math.Abs(distanceY) > 1)
				this.Pan(-distanceX, distanceY);
			return true;
		}

		public override bool OnTouchEvent(MotionEvent ev)
		{
			PinchDetector.OnTouchEvent(ev);
			// Pan is fed only when no pinch is running, so a two-finger zoom does not also pan.
			if (!PinchDetector.IsInProgress)
				PanDetector.OnTouchEvent(ev);
			return true;
		}

		public void ZoomToPoint(IEvmeriaPoint point)
		{
			SelectedPoint = point;
			this.ZoomPoint(point);
		}
		public void SelectPoint(IEvmeriaPoint point)
		{
			SelectedPoint = point;
			Commit();
		}
		public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] global::Android.Graphics.Format format, int width, int height)
		{
		}

		public void SurfaceCreated(ISurfaceHolder holder)
		{
			// The transformer is built only on the first surface creation; later creations keep
			// the current view.
			if (MapTransformer == null)
			{
				MapTransformer = new Transformer(new Extents
				{
					Top = holder.SurfaceFrame.Top,
					Left = holder.SurfaceFrame.Left,
					Bottom = holder.SurfaceFrame.Bottom,
					Right = holder.SurfaceFrame.Right
				}, (CachedExtents != null && CachedExtents.IsValid ? CachedExtents : this.GetInitialZoomExtents()));
				// Brings the restored extents back to the saved scale; the ratio is saved scale
				// over current scale.
				if (CachedScale > 0)
					MapTransformer.Zoom(CachedScale / MapTransformer.WorldToDeviceScale, MapTransformer.DeviceCenter);
			}

			// A new token source and thread for each surface life; SurfaceDestroyed cancels and
			// joins them.
			MapQuitSource = new CancellationTokenSource();
			DrawingThread = new MapThread(this, MapQuitSource.Token);
			DrawingThread.Start();
			Commit();
		}

		public void SurfaceDestroyed(ISurfaceHolder holder)
		{
			MapQuitSource.Cancel();
			// The join waits for any draw in progress to finish before the surface goes away.
			DrawingThread.Join();
			DrawingThread = null;
		}

		public void SurfaceRedrawNeeded(ISurfaceHolder holder)
		{
			Commit();
		}

		private DrawPoint CurrentTurtle = new DrawPoint(0, 0);
		private Canvas CurrentCanvas = null;
		protected Paint MainPaint, SmartLabelText, ScaleBarPaint, ScaleBarBackground;
		protected Bitmap PointIcon, SelectedPointIcon;
		protected NinePatchDrawable SmartLabelBkg, SmartLabelSelectedBkg;
		protected IEvmeriaPoint SelectedPoint;

		public QuadTree<IDrawable> SmartLables;
		readonly int LineGap = 6;
		int GridDensity = 10;
		IPoint[,] ScreenTest = null;
		/// <summary>
		/// DummyPoint marks cells taken by a label; DrawSmartLabel skips it so no label is drawn
		/// for it.
		/// </summary>
		Tormero.Core.Point DummyPoint = new Tormero.Core.Point();

		/// <summary>
		/// Returns the current extents turned 90 degrees when they are not square, with the sign
		/// picked so the result swaps width and height.
		/// </summary>
		public IExtents PrepNewExtents()
		{
			IExtents prevExtents = MapTransformer != null ? MapTransformer.WorldViewPort : CachedExtents;
			MappingExtents extents;
			if (prevExtents.Width() > prevExtents.Height())
				extents = MappingExtents.RotateBounds(prevExtents, Math.PI / 2);
			else if (prevExtents.Width() < prevExtents.Height())
				extents = MappingExtents.RotateBounds(prevExtents, -Math.PI / 2);
			else
				extents = new MappingExtents { Top = prevExtents.Top, Left = prevExtents.Left, Bottom = prevExtents.Bottom, Right = prevExtents.Right };
			return extents;
		}

		CancellationTokenSource MapQuitSource;

		Extents CurrentClip = new Extents();

		public void DrawMap(CancellationToken cancel)
		{
			if (CurrentTransformer != null)
			{
				// The draw thread works on its own copy of the view, so gestures that change
				// MapTransformer mid-draw do not move this frame.
				CurrentTransformer.Reset(MapTransformer.DeviceViewPort, MapTransformer.WorldViewPort);
			}
			else
				CurrentTransformer = new Transformer(MapTransformer.DeviceViewPort, MapTransformer.WorldViewPort);

			CurrentCanvas = Holder.LockCanvas();
			// LockCanvas gives null when the surface is not ready; the frame is then skipped.
			if (CurrentCanvas == null) return;

			Clear();

			var selectedPoint = SelectedPoint;
			bool showSelectedPointLabels = selectedPoint != null && CurrentTransformer.WorldViewPort.Contains(selectedPoint.Extents);
			// The selected point is drawn first so it claims its grid cell before other points,
			// then again after them so its icon lies on top.
			if (showSelectedPointLabels) selectedPoint.Draw(this);

			foreach (IDrawable drw in ObjectsToDraw(CurrentTransformer.WorldViewPort))
			{
				if (cancel.IsCancellationRequested) break;
				drw.Draw(this);
			}

			if (showSelectedPointLabels) selectedPoint.Draw(this);

			if (AppCore.Instance.MapOptions.ShowSmartLabels)
			{
				if (showSelectedPointLabels)
					DrawSmartLabel(selectedPoint);

				var points = ScreenTest;
				bool stopLabels = false;
				for (int i = points.GetLowerBound(0); i <= points.GetUpperBound(0) && !stopLabels; ++i)
				{
					for (int j = points.GetLowerBound(1); j <= points.GetUpperBound(1); ++j)
					{
						var p = points[i, j];
						if (cancel.IsCancellationRequested)
						{
							stopLabels = true;
							break;
						}
						// Labels go in grid order, one try for each point that got an icon cell.
						DrawSmartLabel(p);
					}
				}
			}
			DrawScaleBar();
			Holder.UnlockCanvasAndPost(CurrentCanvas);
			CurrentCanvas = null;
		}

		public void Commit()
		{
			// Only sets the event; draw requests made during a draw fold into one more draw.
			if (DrawingThread != null && DrawingThread.IsAlive)
				DrawingThread.DrawMapEvent.Set();
		}

		public void MoveTo(DrawPoint point)
		{
			CurrentTurtle.X = point.X;
			CurrentTurtle.Y = point.Y;
		}
		public void LineTo(DrawPoint point)
		{
			if (CurrentCanvas == null)
				return;
			CurrentCanvas.DrawLine(CurrentTurtle.X, CurrentTurtle.Y, point.X, point.Y, MainPaint);
			CurrentTurtle.X = point.X;
			CurrentTurtle.Y = point.Y;
		}
		DrawPoint DevicePoint = new DrawPoint(0f, 0f);
		public void DrawPoint(IPoint point)
		{
			if (CurrentCanvas == null) return;
			CurrentTransformer.WorldToDevice(point, DevicePoint);
			bool ptSelected = (point == SelectedPoint);
			// A point whose cell is taken gets no icon, except the selected point, which always
			// draws.
			if (ScreenTest[(int)(DevicePoint.X / GridDensity), (int)(DevicePoint.Y / GridDensity)] == null || ptSelected)
			{
				CurrentCanvas.DrawBitmap(point == SelectedPoint ? SelectedPointIcon : PointIcon,
					DevicePoint.X - PointIcon.Width * 0.5f, DevicePoint.Y - PointIcon.Height * 0.5f, MainPaint);
				ScreenTest[(int)(DevicePoint.X / GridDensity), (int)(DevicePoint.Y / GridDensity)] = point;
			}
		}

		public void DrawLabel(string text)
		{
		}

		public void DrawText(string text)
		{
		}

		private Rect RectForReuse = new Rect();
		public void DrawSmartLabel(IPoint point)
		{
			if (point == null)
				return;
			// Cells filled by labels hold DummyPoint; these get no label.
			if ((object)DummyPoint == point)
				return;
			if (CurrentCanvas == null)
				return;
			if (point is IEvmeriaPoint && !(point as IEvmeriaPoint).Visible)
				return;
			bool ptSelected = (point == SelectedPoint);

			CurrentTransformer.WorldToDevice(point, DevicePoint);

			int txtWidth = 0, txtHeight = 0, lines = 0;
			string ptName = "", ptDesc = "", ptCode = "";
			if (AppCore.Instance.MapOptions.ShowPointName)
			{
				ptName = point.Name;
				SmartLabelText.GetTextBounds(ptName, 0, ptName.Length, RectForReuse);
				txtWidth = Math.Max(txtWidth, RectForReuse.Width());
				txtHeight += RectForReuse.Height();
				lines++;
			}

			if (AppCore.Instance.MapOptions.ShowPointDescription)
			{
				ptDesc = point.Description;
				if (!String.IsNullOrWhiteSpace(ptDesc))
				{
					SmartLabelText.GetTextBounds(ptDesc, 0, ptDesc.Length, RectForReuse);
					txtWidth = Math.Max(txtWidth, RectForReuse.Width());
					txtHeight += RectForReuse.Height();
					lines++;
				}
			}

			if (AppCore.Instance.MapOptions.ShowPointCode)
			{
				ptCode = point.Code;
				if (!String.IsNullOrWhiteSpace(ptCode))
				{
					SmartLabelText.GetTextBounds(ptCode, 0, ptCode.Length, RectForReuse);
					txtWidth = Math.Max(txtWidth, RectForReuse.Width());
					txtHeight += RectForReuse.Height();
					lines++;
				}
			}

			if (lines <= 0)
				return;

			// LineHeight is the average text height; with 20 and 18 px lines it is 19.
			int LineHeight = txtHeight / lines;
			txtHeight += LineGap * lines;

			int Left = (int)DevicePoint.X + PointIcon.Width / 4 + 2, Right = Left + txtWidth + 15;
			int Top = (int)DevicePoint.Y - txtHeight / 2 - 5, Bottom = Top + txtHeight + 10;

			// check region are free
			int l = Top / GridDensity, t = Left / GridDensity;
			int r = Right / GridDensity, b = Bottom / GridDensity;
			// First tries the right of the icon; the label is placed only if it fits inside the
			// clip and all its cells are free, or if the point is selected.
			if (CurrentClip.Contains(Bottom, Left, Top, Right))
			{
				bool free_area = true;
				for (int k = t; k <= r; ++k)
				{
					if (!free_area)
						break;
					for (int j = l; j <= b; ++j)
					{
						if (ScreenTest[k, j] != null)
						{
							free_area = false;
							break;
						}
					}
				}
				if (free_area || ptSelected)
				{
					if (ptSelected)
					{
						SmartLabelSelectedBkg.SetBounds(Left, Top, Right, Bottom);
						SmartLabelSelectedBkg.Draw(CurrentCanvas);
					}
					else
					{
						SmartLabelBkg.SetBounds(Left, Top, Right, Bottom);
						SmartLabelBkg.Draw(CurrentCanvas);
					}
					int k = 1, X = Left + 5;
					if (ptName.Length > 0)
						CurrentCanvas.DrawText(ptName, X, Top + LineGap * k + (k++) * LineHeight, SmartLabelText);
					if (ptDesc.Length > 0)
						CurrentCanvas.DrawText(ptDesc, X, Top + LineGap * k + (k++) * LineHeight, SmartLabelText);
					if (ptCode.Length > 0)
						CurrentCanvas.DrawText(ptCode, X, Top + LineGap * k + (k++) * LineHeight, SmartLabelText);
					// Marks only empty cells, so icon cells covered by a selected label keep their
					// point.
					for (int j = t; j <= r; ++j)
						for (int i = l; i <= b; ++i)
							if (ScreenTest[j, i] == null)
								ScreenTest[j, i] = DummyPoint;
					return;
				}
			}

			// Then tries the left of the icon, with the same width and the same fit rules.
			Left = (int)DevicePoint.X - PointIcon.Width / 4 - 15 - txtWidth;
			Right = Left + txtWidth + 15;
			l = Top / GridDensity;
			t = Left / GridDensity;
			r = Right / GridDensity;
			b = Bottom / GridDensity;
			if (CurrentClip.Contains(Bottom, Left, Top, Right))
			{
				bool free_area = true;
				for (int k = t; k <= r; ++k)
				{
					if (!free_area)
						break;
					for (int j = l; j <= b; ++j)
					{
						if (ScreenTest[k, j] != null)
						{
							free_area = false;
							break;
						}
					}
				}
				if (free_area || ptSelected)
				{
					if (ptSelected)
					{
						SmartLabelSelectedBkg.SetBounds(Left, Top, Right, Bottom);
						SmartLabelSelectedBkg.Draw(CurrentCanvas);
					}
					else
					{
						SmartLabelBkg.SetBounds(Left, Top, Right, Bottom);
						SmartLabelBkg.Draw(CurrentCanvas);
					}
					int k = 1, X = Left + 5;
					if (ptName.Length > 0)
						CurrentCanvas.DrawText(ptName, X, Top + LineGap * k + (k++) * LineHeight, SmartLabelText);
					if (ptDesc.Length > 0)
						CurrentCanvas.DrawText(ptDesc, X, Top + LineGap * k + (k++) * LineHeight, SmartLabelText);
					if (ptCode.Length > 0)
						CurrentCanvas.DrawText(ptCode, X, Top + LineGap * k + (k++) * LineHeight, SmartLabelText);
					for (int j = t; j <= r; ++j)
						for (int i = l; i <= b; ++i)
							if (ScreenTest[j, i] == null)
								ScreenTest[j, i] = DummyPoint;
					return;
				}
			}
		}

		public void DrawScaleBar()
		{
			if (CurrentCanvas == null) return;
			double? dwScale = CurrentTransformer.DeviceToWorldScale;
			// The start length is a quarter of the view width turned into world units, then into
			// user units.
			double? distance = dwScale * (CurrentClip.Width() / 4), yDistance;
			var distanceSet = distance.DistanceToUserUnits();
			uint precision = 0;

			if (distanceSet.GetValueOrDefault() >= 1000)
			{
				distance = (int)(distanceSet.GetValueOrDefault() / 1000);
				// The shifts make distance*1000 (1024-16-8), so 3456 becomes 3000.
				distanceSet = ((int)distance << 10) - ((int)distance << 4) - ((int)distance << 3);
			}
			else if (distanceSet.GetValueOrDefault() >= 100)
			{
				distance = (int)(distanceSet.GetValueOrDefault() / 100);
				// The shifts make distance*100 (64+32+4), so 345 becomes 300.
				distanceSet = ((int)distance << 6) + ((int)distance << 5) + ((int)distance << 2);
			}
			else if (distanceSet.GetValueOrDefault() >= 10)
			{
				distance = (int)(distanceSet / 10);
				// The shifts make distance*10 (8+2), so 34 becomes 30.
				distanceSet = ((int)distance << 3) + ((int)distance << 1);
			}
			else if (distanceSet.GetValueOrDefault() >= 1)
				distanceSet = (int)distanceSet;
			else
				precision = 2;

			yDistance = distanceSet.DistanceUserUnitsToMeters();

			string distText = yDistance.FormatDistance(precision, null, true);

			RectF barTop = new RectF(CurrentCanvas.ClipBounds);
			barTop.Bottom -= 2;
			barTop.Top = barTop.Bottom - SmartLabelText.TextSize;
			barTop.Left += 10;
			// The bar length comes from the rounded length in metres, so it matches the text.
			barTop.Right = barTop.Left + (float)(CurrentTransformer.WorldToDeviceScale * yDistance);
			CurrentCanvas.DrawRect(barTop, ScaleBarPaint);

			Rect txtRect = new Rect();
			SmartLabelText.GetTextBounds(distText, 0, distText.Length, txtRect);
			RectF txtBkgTop = new RectF(txtRect);
			txtBkgTop.OffsetTo(barTop.Right + 2, barTop.Top);
			txtBkgTop.Inset(-1, -1);
			CurrentCanvas.DrawRect(txtBkgTop, ScaleBarBackground);

			CurrentCanvas.DrawText(distText, barTop.Right + 2, barTop.Bottom, SmartLabelText);
		}

		public void Clear()
		{
			if (CurrentCanvas == null) return;

			CurrentCanvas.DrawRGB(255, 255, 255);
			if (ScreenTest == null
				|| ScreenTest.GetLength(0) != CurrentCanvas.Width / GridDensity + 1
				|| ScreenTest.GetLength(1) != CurrentCanvas.Height / GridDensity + 1)
			{
				// The grid cell size is a fifth of the icon width; the grid is rebuilt whenever
				// the canvas size changes.
				GridDensity = (int)(PointIcon.Width * 0.2);
				ScreenTest = new IPoint[CurrentCanvas.Width / GridDensity + 1, CurrentCanvas.Height / GridDensity + 1];
			}
			else
				Array.Clear(ScreenTest, 0, ScreenTest.Length);
			// Top is set from the canvas Bottom and Bottom from Top, which gives CurrentClip an
			// upward Y axis.
			CurrentClip.Top = CurrentCanvas.ClipBounds.Bottom;
			CurrentClip.Bottom = CurrentCanvas.ClipBounds.Top;
			CurrentClip.Left = CurrentCanvas.ClipBounds.Left;
			CurrentClip.Right = CurrentCanvas.ClipBounds.Right;
		}

		public IEnumerable<IDrawable> ObjectsToDraw(IExtents viewport)
		{
			foreach (IDrawable drw in AppCore.Instance.DocManager.GetListOfObjectsInView(viewport))
				yield return drw;
		}

		public IDrawingTransformer MapTransformer { get; set; }

		public IDrawingTransformer CurrentTransformer { get; set; }

		/// <summary>
		/// Always 1.
		/// </summary>
		public int PixelScale { get { return 1; } }
		GestureDetector PanDetector;

		ScaleGestureDetector PinchDetector;
		#endregion
	}
}
