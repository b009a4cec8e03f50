using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using PipeCAD.Misc;
using PipeCAD.Drawings;
using PipeCAD.Languages;
using CustomDXF;
using CustomDXF.Entities;
using CustomDXF.Blocks;
using PipeCAD.CadObjects;
using PipeCAD.Core;
using static PipeCAD.Core.Common;

namespace PipeCAD.Dialogs
{
	/// <summary>
	/// Interaction logic for DxfImport.xaml
	/// </summary>
	public partial class DxfImport :PipeCAD.Helpers.CustomWindow
	{
		private string _filename;
		private DxfDocument _document;
		private double _width;
		private double _depth;
		private double _height;
		private double _drawingWidth;
		private double _drawingDepth;
		private double _drawingHeight;
		private const double MIN_DELTA = 0.01;

		public DxfImport ()
		{
		this.InitializeComponent();
		btn_OK.Focus();
		}

		public DxfImport (string filename) : this()
		{
			this._filename = filename;

			try
			{
				Mouse.OverrideCursor = Cursors.Wait;
				this._document = DxfDocument.Load (filename);
				tbxOpacity.Text  = "1";
				Mouse.OverrideCursor = Cursors.Arrow;
			}
			catch
			{
				Mouse.OverrideCursor = Cursors.Arrow;
				throw;
			}
			this.CalcOffsets();
		}

		//################################################################################
		#region METHODS
		//################################################################################

		private Vector3 GetRotatedPosition (Vector3 position, double sinAngle, double cosAngle, double rotation, Vector3 scale, Vector3 startPoint)
		{
			//calculo de coordenadas relativas a la rotacion
			double px = position.X * Math.Abs(scale.X), py = position.Y * Math.Abs(scale.Y);
			double x = px * cosAngle - py * sinAngle;
			double y = py * cosAngle + px * sinAngle;
			double z = position.Z * Math.Abs(scale.Z);

			//aplicamos el efecto espejo si las escalas son negativas
			if (scale.Z < 0) //espejo x-y
			{
				x = - (px*cosAngle + py*sinAngle);
				y = py*cosAngle - px*sinAngle;
			}

			if (scale.X < 0) x = -x; //espejo y-z
			if (scale.Y < 0) y = -y; //espejo x-z

			return new Vector3(x  + startPoint.X, y + startPoint.Y, z + startPoint.Z);
		}

		private Vector3 GetRotatedPosition (Vector2 position, double sinAngle, double cosAngle, double rotation, Vector3 scale, Vector3 startPoint)
		{
			//calculo de coordenadas relativas a la rotacion
			double px = position.X * Math.Abs(scale.X), py = position.Y * Math.Abs(scale.Y);
			double x = px * cosAngle - py * sinAngle;
			double y = py * cosAngle + px * sinAngle;
			double z = 0.0;

			//aplicamos el efecto espejo si las escalas son negativas
			if (scale.Z < 0) //espejo x-y
			{
				x = - (px*cosAngle + py*sinAngle);
				y = py*cosAngle - px*sinAngle;
			}

			if (scale.X < 0) x = -x; //espejo y-z
			if (scale.Y < 0) y = -y; //espejo x-z

			return new Vector3(x + startPoint.X, y + startPoint.Y, z + startPoint.Z);
		}

		//--------------------------------------------------------------------------------

		private void CalcLine (Vector3 vStartPoint, Vector3 vEndPoint)
		{
		//comprobamos que no sean casi la misma coordenada (dos decimales)
		if (Math.Abs(vStartPoint.X - vEndPoint.X) < MIN_DELTA && Math.Abs(vStartPoint.Y - vEndPoint.Y) < MIN_DELTA  && Math.Abs(vStartPoint.Z - vEndPoint.Z) < MIN_DELTA)
			return; //sera un punto, lo ignoramos

		//incluimos todo
		this._document.DocSize.X = vStartPoint.X;
		this._document.DocSize.Y= vStartPoint.Y;
		this._document.DocSize.Z = vStartPoint.Z;

		this._document.DocSize.X = vEndPoint.X;
		this._document.DocSize.Y = vEndPoint.Y;
		this._document.DocSize.Z  = vEndPoint.Z;
		}

		//--------------------------------------------------------------------------------

		private void CalcPolyline (Polyline dxfPolyline, Vector3 vStartPoint)
		{
		//incluimos todo
		for (int i=0; i<dxfPolyline.Vertexes.Count; ++i)
			{
			this._document.DocSize.X = dxfPolyline.Vertexes[i].Location.X;
			this._document.DocSize.Y = dxfPolyline.Vertexes[i].Location.Y;
			this._document.DocSize.Z = dxfPolyline.Vertexes[i].Location.Z;
			}
		}

		//--------------------------------------------------------------------------------

		private void CalcLwPolyline (LwPolyline dxfPolyline, Vector2 vStartPoint, bool drawLastSegment = true)
		{
		//incluimos todo
		for (int i=0; i<dxfPolyline.Vertexes.Count; ++i)
			{
			this._document.DocSize.X = dxfPolyline.Vertexes[i].Location.X;
			this._document.DocSize.Y = dxfPolyline.Vertexes[i].Location.Y;
			}
		}

		//--------------------------------------------------------------------------------

		private void CalcCircle (Circle dxfCircle, Vector3 centerPoint)
		{
			if (dxfCircle.Radius == 0) return;

			this._document.DocSize.X = centerPoint.X - dxfCircle.Radius;
			this._document.DocSize.Y = centerPoint.Y  - dxfCircle.Radius;
			this._document.DocSize.Z = centerPoint.Z ;
			this._document.DocSize.X = centerPoint.X + dxfCircle.Radius;
			this._document.DocSize.Y = centerPoint.Y + dxfCircle.Radius;
		}

		//--------------------------------------------------------------------------------

		private void CalcEllipse (Ellipse dxfEllipse, Vector3 centerPoint )
		{
			//calculate ellipse half major axis
			double halfMajor = dxfEllipse.MajorAxis / 2.0;
			if (halfMajor == 0) return;

			this._document.DocSize.X = centerPoint.X - halfMajor;
			this._document.DocSize.Y = centerPoint.Y - halfMajor;
			this._document.DocSize.Z = centerPoint.Z;
			this._document.DocSize.X = centerPoint.X + halfMajor;
			this._document.DocSize.Y = centerPoint.Y + halfMajor;
		}

		//--------------------------------------------------------------------------------

		private void AddBlocks (Block block, Vector3 startPoint, double rotation, Vector3 scale)
		{
			//cacheamos seno y coseno para no calcularlos a cada punto
			double angle = (Math.PI * rotation) / 180.0;
			double sinAngle = Math.Sin(angle);
			double cosAngle = Math.Cos(angle);

			//entities
			foreach (EntityObject eo in block.Entities)
			{
				if (eo is Line)
				{
					Line l = (Line)eo;

					//escalamos y desplazamos la linea
					Vector3 v1 = GetRotatedPosition (l.StartPoint, sinAngle, cosAngle, rotation, scale, startPoint);
					Vector3 v2 = GetRotatedPosition (l.EndPoint, sinAngle, cosAngle, rotation, scale, startPoint);

					//ya tenemos el vector para dibujar la linea en Pipecad
					CalcLine (v1 , v2);
				}
				else if (eo is Circle)
				{
					Circle c = (Circle)eo;

					//escalamos y desplazamos la linea
					Vector3 v = GetRotatedPosition (c.Center, sinAngle, cosAngle, rotation, scale, startPoint);

					//ya tenemos el vector para dibujar la linea en Pipecad
					this.CalcCircle (c, v);
				}
				else if (eo is Ellipse)
				{
					Ellipse e = (Ellipse)eo;

					//escalamos y desplazamos la linea
					Vector3 v = GetRotatedPosition (e.Center, sinAngle, cosAngle, rotation, scale, startPoint);

					//ya tenemos el vector para dibujar la linea en Pipecad
					this.CalcEllipse (e, v);
				}
				else if (eo is Polyline)
				{
					Polyline p = (Polyline)eo;

					//escalamos y desplazamos el primer vertice
					Vector3 v1 = GetRotatedPosition (p.Vertexes[0].Location, sinAngle, cosAngle, rotation, scale, startPoint);

					for (int i=1; i<p.Vertexes.Count; ++i)
					{
						//escalamos y desplazamos la linea
						Vector3 v2 = GetRotatedPosition (p.Vertexes[i].Location, sinAngle, cosAngle, rotation, scale, startPoint);

						//ya tenemos los vectores para dibujar la linea en Pipecad
						this.CalcLine (v1, v2);

						//copiamos el ultimo punto como primero para repetir el proceso
						v1.X = v2.X; v1.Y = v2.Y; v1.Z = v2.Z;
					}

				}
				else if (eo is LwPolyline)
				{
					LwPolyline p = (LwPolyline)eo;

					//escalamos y desplazamos el primer vertice
					Vector3 v1 = GetRotatedPosition (p.Vertexes[0].Location, sinAngle, cosAngle, rotation, scale, startPoint);

					for (int i=1; i<p.Vertexes.Count; ++i)
					{
						//escalamos y desplazamos la linea
						Vector3 v2 = GetRotatedPosition (p.Vertexes[i].Location, sinAngle, cosAngle, rotation, scale, startPoint);

						//ya tenemos los vectores para dibujar la linea en Pipecad
						this.CalcLine (v1, v2);

						//copiamos el ultimo punto como primero para repetir el proceso
						v1.X = v2.X; v1.Y = v2.Y; v1.Z = v2.Z;
					}
				}
				else if (eo is Arc)
				{
					Arc a = (Arc)eo;
					LwPolyline p = a.ToPolyline(10);

					//escalamos y desplazamos el primer vertice
					Vector3 v1 = GetRotatedPosition (p.Vertexes[0].Location, sinAngle, cosAngle, rotation, scale, startPoint);

					for (int i=1; i<p.Vertexes.Count; ++i)
					{
						//escalamos y desplazamos la linea
						Vector3 v2 = GetRotatedPosition (p.Vertexes[i].Location, sinAngle, cosAngle, rotation, scale, startPoint);

						//ya tenemos los vectores para dibujar la linea en Pipecad
						this.CalcLine (v1, v2);

						//copiamos el ultimo punto como primero para repetir el proceso
						v1.X = v2.X; v1.Y = v2.Y; v1.Z = v2.Z;
					}
				}
				else if (eo is Insert)
				{
					Insert i = (Insert)eo;

					//escalamos y desplazamos el insert
					Vector3 v1 = GetRotatedPosition (i.Position, sinAngle, cosAngle, rotation, scale, startPoint);

					//generamos la escala a aplicar a la pieza insertada
					Vector3 totalScale =  new Vector3(scale.X*i.Scale.X, scale.Y*i.Scale.Y, scale.Z*i.Scale.Z);

					//si el efecto espejo de los ejes x e y no es relevante, mantenemos la rotacion
					if (totalScale.Z >= 0)
						this.AddInserts (i, v1, (rotation + i.Rotation)%360.0, totalScale);
					else
						this.AddInserts (i, v1, (rotation - i.Rotation)%360.0, totalScale);
				}
			}
		}

		//--------------------------------------------------------------------------------

		private void AddInserts (Insert insert, Vector3 startPoint, double rotation, Vector3 scale)
		{
			//checks if block exists
			if (insert.Block != null)
				this.AddBlocks (insert.Block, startPoint, rotation % 360.0, scale);
		}

		//--------------------------------------------------------------------------------

		private void CalcOffsets ()
		{
			PipeCAD.Misc.Coordinate coord;
			this._document.DocSize = new DocumentSize();
			double zoomFactor = 1.0, width=0.0, depth=0.0, height=0.0;

			double minArea = 6.0 * Zoomer.Singleton.Area ; //minimo area del curro

			//procesamos las lineas
			foreach (Line l in this._document.Lines)
				this.CalcLine (l.StartPoint, l.EndPoint);

			//procesamos las polylines
			foreach (Polyline pl in this._document.Polylines)
				this.CalcPolyline (pl, pl.Vertexes[0].Location);

			//procesamos las lwpolylines
			foreach (LwPolyline pl in this._document.LwPolylines)
				this.CalcLwPolyline (pl, pl.Vertexes[0].Location);

			//procesamos los circulos
            if (PiperunManager.Singleton.CurrentView != PipeCAD.Core.Common.View.THREED_VIEW)
                foreach (Circle c in this._document.Circles) this.CalcCircle (c, c.Center);
            else
            {
                foreach (Circle c in this._document.Circles)
                {
                    LwPolyline pl = c.ToPolyline(30);
                    this.CalcLwPolyline(pl, pl.Vertexes[0].Location);
                }
            }

			//procesamos las ellipses
			foreach (Ellipse ell in this._document.Ellipses) this.CalcEllipse (ell, ell.Center);

			//procesamos los arcos
			foreach (Arc a in this._document.Arcs)
			{
				LwPolyline pl = a.ToPolyline(10);
				this.CalcLwPolyline (pl, pl.Vertexes[0].Location, false);
			}

			//procesamos los bloques
			foreach (Block bl in this._document.Blocks) this.AddBlocks (bl, bl.Position, 0.0, new Vector3(1,1,1));

			//procesamos las inserciones en el documento
			foreach (Insert ins in this._document.Inserts)
			{
				//si el efecto espejo de los ejes x e y no es relevante, mantenemos la rotacion
				if (ins.Scale.Z >= 0)
					this.AddInserts (ins, ins.Position, (ins.Rotation)%360.0, ins.Scale );
				else
					this.AddInserts (ins, ins.Position, (-ins.Rotation)%360.0, ins.Scale);
			}

			//initial data
			zoomFactor = 1;
			width = 0.0;
			depth = 0.0;
			height= 0.0;

			//loading file data
			_width = this._document.DocSize.Width;
			_height = this._document.DocSize.Height;
			_depth = this._document.DocSize.Depth;

			//adjust zoom
			double minAreaX = minArea; //minimo area del curro

			//calculamos el zoom correcto
			zoomFactor = Math.Min (minAreaX/(_width + _depth), minAreaX/(_height + _depth));

			//calculamos las dimensiones del modelo
			width = _width * zoomFactor;
			depth = _depth * zoomFactor;
			height= _height * zoomFactor;

			//if the model is in fish eye, we need to reduce it for 3dview magnetic area
			width -= Zoomer.Singleton.Area  *4;
			depth -= Zoomer.Singleton.Area  *4;
			height -= Zoomer.Singleton.Area  *4;

			//calculamos el zoom final y ajustamos al alza
			zoomFactor /= Zoomer.Singleton.Granularity;

			//escogemos el mayor zoom que abarque el dibujo, cuantizamos a mm->10mm y calculamos las coordenadas iniciales de nuestro dibujo
			coord = new PipeCAD.Misc.Coordinate(Math.Round(width/10.0, 1), Math.Round(depth/10.0, 1), Math.Round(height/10.0, 1));

			//store original drawing sizes
            this._drawingWidth = Math.Abs(2.0*coord.X / zoomFactor);
            this._drawingHeight = Math.Abs(2.0*coord.Y / zoomFactor);
            this._drawingDepth= Math.Abs(2.0*coord.Z / zoomFactor);

			//comprobamos divergencia en las coordenadas
			if (width >  1.0e10 || width< -1.0e10 || double.IsNaN(width) || Double.IsInfinity(width)) coord.X = 0.0;
			if (depth >  1.0e10 || depth< -1.0e10 || double.IsNaN(depth) || Double.IsInfinity(depth)) coord.Y = 0.0;
			if (height > 1.0e10 || height< -1.0e10 || double.IsNaN(height) || Double.IsInfinity(height)) coord.Z = 0.0;
			if (zoomFactor > 1.0e10) zoomFactor = 1.0;

			//cargamos los valores en pantalla
			tbxScale.Text = zoomFactor.ToString();
			tbxOffsetX.Text = coord.X.ToString("0.0");
			tbxOffsetY.Text = coord.Y.ToString("0.0");
			tbxOffsetZ.Text = coord.Z.ToString("0.0");
		}

		//--------------------------------------------------------------------------------

		protected override void UpdateStrings()
		{
			lblScale.Content 				= Languages.Translator.GetString ("DXF_SCALE", "Scale");
			lblOpacity.Content				= Languages.Translator.GetString ("DXF_OPACITY", "Opacity");
			lblOffsetX.Content				= Languages.Translator.GetString ("COMMON_X", "X");
			lblOffsetY.Content				= Languages.Translator.GetString ("COMMON_Y", "Y");
			lblOffsetZ.Content				= Languages.Translator.GetString ("COMMON_Z", "Z");
			lblOffset.Content				= Languages.Translator.GetString ("DXF_OFFSET", "Offset");

			btn_OK.Content					= Languages.Translator.GetString ("COMMON_OK", "OK");
			btnCancel.Content				= Languages.Translator.GetString ("COMMON_CANCEL", "Cancel");
		}

		#endregion

		//################################################################################
		#region EVENT HANDLERS
		//################################################################################
		protected override void btn_OK_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				//cambiamos el cursor
				Mouse.OverrideCursor = Cursors.Wait;

				double scale = 0.0, offsetX = 0.0, offsetY = 0.0, offsetZ = 0.0, opacity = 0.0;
				TreeViewItem floor;
				CadObjects.DxfObject dxfObject;

				//cargamos los datos
				if (!Languages.Translator.Singleton.ParseTextBox (ref opacity, this.tbxOpacity, Languages.ErrorMsg.ErrorType.ERR_DXF_INCORRECTVALUE, 2)) {Mouse.OverrideCursor= Cursors.Arrow; return;}
				if (!Languages.Translator.Singleton.ParseTextBox (ref scale,  this.tbxScale,  Languages.ErrorMsg.ErrorType.ERR_DXF_INCORRECTVALUE, 8)) {Mouse.OverrideCursor= Cursors.Arrow; return;}
				if (!Languages.Translator.Singleton.ParseTextBox (ref offsetX, this.tbxOffsetX, Languages.ErrorMsg.ErrorType.ERR_DXF_INCORRECTVALUE, 2)) {Mouse.OverrideCursor= Cursors.Arrow; return;}
				if (!Languages.Translator.Singleton.ParseTextBox (ref offsetY, this.tbxOffsetY, Languages.ErrorMsg.ErrorType.ERR_DXF_INCORRECTVALUE, 2)) {Mouse.OverrideCursor= Cursors.Arrow; return;}
				if (!Languages.Translator.Singleton.ParseTextBox (ref offsetZ, this.tbxOffsetZ, Languages.ErrorMsg.ErrorType.ERR_DXF_INCORRECTVALUE, 2)) {Mouse.OverrideCursor= Cursors.Arrow; return;}

                floor = PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe);
                dxfObject = new CadObjects.DxfObject(new Coordinate(offsetX, offsetY, offsetZ), floor);
				dxfObject.DrawingWidth = _drawingWidth;
				dxfObject.DrawingHeight = _drawingHeight;
				dxfObject.DrawingDepth = _drawingDepth;
				dxfObject.Document = this._document;
				dxfObject.Scale = scale;
				dxfObject.Opacity = opacity;
				dxfObject.StartPosition = new Coordinate (offsetX, offsetY, offsetZ);
                Coordinate delta = Snapgrid.Singleton.GetNearestPosition(new Coordinate(this._width*scale*Zoomer.Singleton.Zoom/100.0, this._height*scale*Zoomer.Singleton.Zoom/100.0, this._depth*scale*Zoomer.Singleton.Zoom/100.0));
				dxfObject.EndPosition = dxfObject.StartPosition.AddDelta (delta);

				//mostramos el documento
				Pipecad.Singleton.AddObject (dxfObject);

				//cambiamos el cursor
				Mouse.OverrideCursor = Cursors.Arrow;
			}
			catch (Exception ex)
			{
				Mouse.OverrideCursor = Cursors.Arrow;
				MessageBox.Show(ex.Message);
			}
			finally
			{
				this.Close();
			}
		}
		#endregion
	}
}
