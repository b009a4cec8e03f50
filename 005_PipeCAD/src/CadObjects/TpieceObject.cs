/*
 * Represents a node with two branches that draws nothing itself. Each branch is held as a hole
 * list and a pipe list. SectionPipeRun hands each branch's pair of lists to an Exploder in turn.
 * The counting methods walk the hole lists recursively, descending into any nested TpieceObject,
 * to total the pipe length, end caps, capillaries and nested T-pieces across the whole subtree.
 * None of these methods read the numeric fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media.Media3D;
using PipeCAD.Misc;
using static PipeCAD.Core.Common;
using PipeCAD.Languages;
using PipeCAD.Core;

namespace PipeCAD.CadObjects
{
	class TpieceObject : CadObject
	{
		/// <summary>
		/// Lists ending in 1 form the first branch and are passed together to the Exploder; lists
		/// ending in 2 form the second. Hole lists may contain nested TpieceObject entries, which
		/// every counting method follows, so the structure must not contain a cycle or the
		/// recursion overflows the stack.
		/// </summary>
		public List<CadObject> HoleDatabase1;
		public List<CadObject> PipeDatabase1;
		public List<CadObject> HoleDatabase2;
		public List<CadObject> PipeDatabase2;
        public double DeltaH1;
        public double DeltaH2;
        public double SegmentSpeed;
        public double V1;
        public double V2;
        public double FrictionLost;
        public double TpieceLost;
        public double HoleTransitTime;
        public PipeObject ParentPipe;
        public double SectionLength;

        public int Elbow90;

		private TpieceObject()
		{
		}

		public override CadObject Clone()
		{
			return this;
		}

		/// <summary>
		/// All four lists start empty, so every counting method returns 0 for a new object.
		/// </summary>
		public TpieceObject(Coordinate pos)
		{
			StartPosition = pos;
			PipeDatabase1 = new List<CadObject>();
			PipeDatabase2 = new List<CadObject>();
			HoleDatabase1 = new List<CadObject>();
			HoleDatabase2 = new List<CadObject>();
		}

		public TpieceObject(Coordinate pos, TreeViewItem layer)
			: this(pos)
		{
			Layer = layer;
		}

		/// <summary>
		/// Returns no shape for this object.
		/// </summary>
		protected override Shape CreateFigure(Coordinate drawingPosition)
		{
			return null;
		}

		public ErrorMsg.ErrorType SectionPipeRun(Exploder explode, TreeViewItem piperun, double sectionLength, int numHoles)
		{
			try {
                // The second branch is sectioned with the same length as the first.
                double secondSectionLength = sectionLength;
                // The first branch is sectioned first. Any result other than ERR_NOERROR stops
                // before the second branch is touched.
                ErrorMsg.ErrorType ret = explode.SectionPipeRun(HoleDatabase1, PipeDatabase1, piperun, sectionLength, numHoles);
                if(ret != ErrorMsg.ErrorType.ERR_NOERROR) {
                    return ret;
                }
                return explode.SectionPipeRun(HoleDatabase2, PipeDatabase2, piperun, secondSectionLength,
				                              numHoles);
			} catch {
                // Exceptions from either call are reported as ERR_INTERNAL_UNASSIGNED rather than
                // thrown.
                return ErrorMsg.ErrorType.ERR_INTERNAL_UNASSIGNED;
			}
		}

		public override void PaintObject()
		{
		}

        public double GetTotalPipeLength()
        {
            try {
                double totalLength = 0;
                totalLength += GetLength(PipeDatabase1);
                totalLength += GetLength(PipeDatabase2);

                // Each nested T-piece adds the pipe length of its whole subtree. Its own pipe
                // lists are counted inside that recursive call.
                foreach (TpieceObject h in HoleDatabase1.Where(s => s is TpieceObject)) {
                    totalLength += h.GetTotalPipeLength();
                }
                foreach (TpieceObject h in HoleDatabase2.Where(s => s is TpieceObject)) {
                    totalLength += h.GetTotalPipeLength();
                }

                return totalLength;
            } catch {
                return 0;
            }
        }

        private double GetLength(List<CadObject> pipeDatabase)
        {
            try {
                double length = 0;

                // Only PipeObject entries count; other types in the list are skipped.
                foreach (PipeObject p in pipeDatabase.Where(s => s is PipeObject)) {
                    length += p.Length;
                }

                return length;
            } catch {
                return 0;
            }
        }

        private int GetEndcaps(List<CadObject> holeDatabase)
        {
            try {
                int endcaps = 0;

                // Each EndcapObject counts once, and each nested TpieceObject adds its full
                // subtree count. Other entries add nothing.
                foreach (CadObject h in holeDatabase) {
                    if (h is EndcapObject) {
                        endcaps++;
                    }
                    else if (h is TpieceObject) {
                        endcaps += (h as TpieceObject).GetEndcaps();
                    }
                }

                return endcaps;
            } catch {
                return 0;
            }
        }

        public int GetEndcaps()
        {
            try {
                int endcaps = 0;
                endcaps += GetEndcaps(HoleDatabase1);
                endcaps += GetEndcaps(HoleDatabase2);

                return endcaps;
            } catch {
                return 0;
            }
        }

        private int GetCapillaries(List<CadObject> holeDatabase)
        {
            try {
                int caps = 0;

                // Each CapillaryObject counts once and nested T-pieces add their subtree totals,
                // the same walk as GetEndcaps.
                foreach (CadObject h in holeDatabase) {
                    if (h is CapillaryObject) {
                        caps++;
                    }
                    else if (h is TpieceObject) {
                        caps += (h as TpieceObject).GetCapillaries();
                    }
                }

                return caps;
            } catch {
                return 0;
            }
        }

        public int GetCapillaries()
        {
            try {
                int caps = 0;
                caps += GetCapillaries(HoleDatabase1);
                caps += GetCapillaries(HoleDatabase2);

                return caps;
            } catch {
                return 0;
            }
        }

        public int GetTpieces()
        {
            try {

                int count = 0;
                // Counts each nested T-piece plus all of its descendants, but not this object
                // itself. If this holds B in HoleDatabase1 and B holds C, the result is 1 + (1 +
                // 0) = 2.
                foreach (TpieceObject h in HoleDatabase1.Where(s => s is TpieceObject)) {
                    ++count;
                    count += h.GetTpieces();
                }
                foreach (TpieceObject h in HoleDatabase2.Where(s => s is TpieceObject)) {
                    ++count;
                    count += h.GetTpieces();
                }

                return count;
            } catch {
                return 0;
            }
        }

	}
}
