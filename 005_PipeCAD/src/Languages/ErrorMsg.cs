/*
 * Turns a numbered error code into a message box. The ErrorType value is cast to int and used as
 * an index into a fixed table of English texts. That text and the member's name are passed to
 * Translator.GetString, and whatever comes back is shown with the "PipeCAD" caption. ShowError and
 * ShowInfo only inform, ShowQuestion turns the answer into a bool, and the YesNoCancelQuestion
 * overloads return the raw MessageBoxResult. No state changes after start-up, so the methods can
 * be called in any order.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;

namespace PipeCAD.Languages
{
	/// <summary>
	/// Holds no instance state. The table and the enum below are linked only by position, so every
	/// method depends on them staying in step.
	/// </summary>
	public static class ErrorMsg
	{
		/// <summary>
		/// Indexed directly by the int value of ErrorType: entry 0 belongs to ERR_NOERROR, entry 1
		/// to ERR_AUTOHOLE_OBLIQUE, and so on, with each trailing comment naming its member.
		/// Adding, removing or reordering a message here without doing the same in the enum shifts
		/// every later message onto the wrong code. The text passed to Translator.GetString comes
		/// from this table, alongside the member name.
		/// </summary>
		static string[] errorString={
			 "",
			"You can not auto add holes on oblique pipes", /* ERR_AUTOHOLE_OBLIQUE */
			"Any existing holes or capillaries on this pipe will be deleted. Do you want to continue?", /* ERR_AUTOADD_WARNING */
			"Do you want to add Layout image to HTML report?", /* ERR_IMAGE_ON_HTML */
			"Ancillaries must be placed on pipes.", /* ERR_CADOBJECT_BADANCILLARYPOSITION */
			"Only one Heater Box and External Filters are allowed per detector.", /* ERR_CADOBJECT_MAXANCILLARYS */
			"Only one Condensation Trap allowed per piperun.", /* ERR_CADOBJECT_MAXCONDENSATIONTRAPS */
			"The entered position is not valid.", /* ERR_CADOBJECT_BADCOORDINATE */
			"Holes, endcaps and capillaries must be placed on pipes.", /* ERR_CADOBJECT_BADHOLEPOSITION */
			"You need to place a burner on the floor previous to exporting to FDS", /* ERR_CADOBJECT_BURNERMISSING */
			"Incorrect burner size.", /* ERR_CADOBJECT_BURNERSIZE */
			"Incorrect value in Heat Release Rate per Unit Area (HRRPUA).", /* ERR_CADOBJECT_HRRPUA */
			"The capillary diameter should be in the range 1mm to 8mm.", /* ERR_CADOBJECT_CAPILLARYDIAMETER */
			"The maximum capillary tube length is 6 metres.", /* ERR_CADOBJECT_CAPILLARYLENGTH */
			"There is a detector placed on that exact position.", /* ERR_CADOBJECT_DETECTORINPLACE */
			"Incorrect endcap position. Please, verify your design.", /* ERR_CADOBJECT_ENDCAPPOSITION */
			"Too many sampling holes. Endcap should be closed.", /* ERR_CADOBJECT_ENDCAP_WITH_MAX_HOLES */
			"Holes, endcaps and capillaries can not be placed on exhaust pipes.", /* ERR_CADOBJECT_EXHAUST */
			"You cannot place holes at the beginning or at the end of pipes.", /* ERR_CADOBJECT_HOLEATTHEEND */
			"The sampling hole diameter should be in the range 1.0mm to 8mm. The size entered will be ignored.", /* ERR_CADOBJECT_HOLESIZE */
			"Too many ancillaries.", /* ERR_CADOBJECT_MAXANCILLARIES */
			"Only one burner is allowed per floor", /* ERR_CADOBJECT_MAXBURNERS */
			"Too many capillaries.", /* ERR_CADOBJECT_MAXCAPILLARIES */
			"Too many detectors on layout (configurable from xml)", /* ERR_CADOBJECT_MAXDETECTORS */
			"Only one endcap hole is allowed per pipe branch.", /* ERR_CADOBJECT_MAXENDCAPS */
			"Too many floors on layout (configurable from xml through MaxDetectors)", /* ERR_CADOBJECT_MAXFLOORS */
			"Too many sampling holes.", /* ERR_CADOBJECT_MAXHOLES */
			"Too many pipes.", /* ERR_CADOBJECT_MAXPIPES */
			"Too many Power Supply Units", /* ERR_CADOBJECT_MAXPSUS */
			"Too many Batteries", /* ERR_CADOBJECT_MAXBATTERIES */
			"Too many Displays", /* ERR_CADOBJECT_MAXDISPLAYS */
			"Too many endcaps.", /* ERR_CADOBJECT_MAXTOTALENDCAPS */
			"Only one detector is allowed per pipe network", /* ERR_CADOBJECT_NUMBEROFDETECTORS */
			"An object was previously defined on that position.", /* ERR_CADOBJECT_ONEOBJECTONPOS */
			"There are pipes not allowed that will be removed. Do you want to continue?", 	/* ERR_CADOBJECT_PIPESNOTALLOWED */
			"Four-way pipe connections are not supported. Replace the design with a three-way connection (T-piece).", /* ERR_CALC_3TS_NOT_ALLOWED */
			"Operation in progress. Do you want to cancel calculating the model?", /* ERR_CALC_CANCELOPERATION */
			"", /* ERR_CALC_CANCELLED */
			"Could not calculate the results: The flow balance is out of bounds. Verify the design and calculate again.", /* ERR_CALC_FLOWBALANCE */
			"The calculation could not be completed because the flow rate is too high. Check the design and try again.", /* ERR_CALC_HIGHFLOW */
			"The calculation could not be completed because the hole balance is below the specified level. Check the design and try again.", /* ERR_CALC_HOLEBALANCE */
			"An internal error occurred during calculation. Check the design and calculate again.", /* ERR_CALC_INTERNAL */
			"The calculation could not be completed. For this detector, pipe and hole configuration, the flow rate is too low for the air to reach holes at the end of the pipe.", /* ERR_CALC_LOWFLOW */
			"Too many T-pieces", /* ERR_CALC_MAXTPIECES */
			"One or more holes are not connected to the main pipe run.", /* ERR_CALC_NCHOLES */
			"One or more pipes are not connected to the main pipe run.", /* ERR_CALC_NCPIPES */
			"No endcap hole is defined or the endcap is not at the end of the pipe run.", /* ERR_CALC_NOENDCAP */
			"The hole balance cannot be improved any further using the hole calculation options that are set. To improve the balance further try changing the 'Change hole size by' option in the Hole Calculation Options dialog box.", /* ERR_CALC_NOCLOSER */
			"The transit time cannot be reduced any further using the hole calculation options that are set. To reduce the transit time, try increasing the aspirator speed and the 'Max hole size' option in the Hole Calculation Options dialog box.", /* ERR_CALC_NOFASTER */
			"Could not calculate the results: No objects defined. Check the design and calculate again.", /* ERR_CALC_NOOBJECTSDEFINED */
			"No pipes are defined. The pipe run must start from the center of the detector.", /* ERR_CALC_NOPIPES */
			"The calculation could not be completed because the flow rate is too high. Check the design and try again.", /* ERR_CALC_PIPEFLOWRATE */
			"Could not calculate the results. Verify the design and calculate again.", /* ERR_CALC_RESULTS */
			"The calculation could not be completed because the transit time is too low. Verify the design and try again.", /* ERR_CALC_LOWTRANSITTIME */
			"The calculation could not be completed because the transit time is too high. Verify the design and try again.", /* ERR_CALC_HIGHTRANSITTIME */
			"The detector position is not defined", /* ERR_CALC_UNDEFINEDDETECTOR */
			"Unsupported angle between pipes.", /* ERR_CALC_UNSUPPORTEDANGLE */
			"Please place at least one detector in floor to reflect the changes.", /* ERR_CALCOPTIONS_UPDATE */
			"The hole size change must be in the range 0.1 mm to 2.0 mm.", /* ERR_CALCOPTIONS_CHANGE */
			"The minimum hole size must be in the range 1.0 mm to 8 mm.", /* ERR_CALCOPTIONS_MIN */
			"The maximum hole size must be bigger than the minimum hole size.", /* ERR_CALCOPTIONS_MINMAX */
			"The maximum hole size must be in the range 1.0 mm to 8 mm.", /* ERR_CALCOPTIONS_MAX */
			"The tolerance must be in the range 20 to 100%", /* ERR_CALCOPTIONS_TOLERANCE */
			"The transit time must be in the range 10 to 240 s.", /* ERR_CALCOPTIONS_TRANSIT */
			"The detector alarm factor must be in the range 0 to 8", /* ERR_CALCOPTIONS_ALARMFACTOR */
			"The detector alarm factor must be in the range 6 to 8", /* ERR_CALCOPTIONS_NANOALARMFACTOR */
			"The detector sensitivity must be in the range 0.003 to 25% obscuration per metre.", /* ERR_CALCOPTIONS_SENSITIVITY */
			"The detector sensitivity must be in the range 0.4 to 25% obscuration per metre.", /* ERR_CALCOPTIONS_MS_SENSITIVITY */
			"The detector sensitivity must be in the range 0.3 to 25% obscuration per metre.", /* ERR_CALCOPTIONS_NANO_SENSITIVITY */
			"The ambient pressure must be in the range 700hPa to 1100hPa", /* ERR_CALCOPTIONS_PRESSURE */
			"The ambient temperature must be in the range -10ºC to 50ºC", /* ERR_CALCOPTIONS_TEMPERATURE */
			"Incorrect value entered.", /* ERR_DXF_INCORRECTVALUE */
			"The DXF image is too big for your area. Try reducing the image scale.", /* ERR_DXF_BIGIMAGE */
			"The snap grid size is too low for the DXF image you are importing. You can try incrementing the snap grid size in the Options/Snap Grid.", /* ERR_DXF_OUTOFMEMORY */
			"The protected area length, width and height dimensions must be in the range 1 to 200 meters.", /* ERR_FASTSETUP_DIMENSION */
			"The detector height cannot be higher than the protected area height.", /* ERR_FASTSETUP_DETECTORHEIGHT */
			"The detector height must be in range of -50m to 50m.", /* ERR_FASTSETUP_DETECTORHEIGHTRANGE */
			"The bend radius should be in the range 19 mm to 100 mm. ", /* ERR_HOLESIZE_BENDRADIUS */
			"The capillary bore diameter should be in the range 1 mm to 8 mm.", /* ERR_HOLESIZE_CAPILLARYBORE */
			"The endcap diameter should be in the range 0 to the pipe inner diameter.", /* ERR_HOLESIZE_ENDCAPSIZE */
			"The sampling point radius must be in the range 1 m to 25 m.", /* ERR_HOLESIZE_POINTRADIUS */
			"There was an error importing the image. Verify its format and content.", /* ERR_IMPORT_ERROR */
			"Could not read XML configuration file.", /* ERR_IO_XMLREADPERMISSIONS */
			"Could not write value into configuration file. ", /* ERR_IO_XMLWRITEPERMISSIONS */
			"The clip spacing value is not valid.", /* ERR_NEWPIPE_CLIPSPACING */
			"Could not remove pipe type because the types list would be empty", /* ERR_NEWPIPE_COUNT */
			"The pipe internal diameter must be in the range 16mm to 24mm.", /* ERR_NEWPIPE_INTERNAL */
			"The pipe standard length must be in the range 1m to 16m.", /* ERR_NEWPIPE_LENGTH */
			"The pipe type name is not valid.", /* ERR_NEWPIPE_NAME */
			"The pipe outside diameter must be in the range 16mm to 40mm.", /* ERR_NEWPIPE_OUTSIDEDIAMETER */
			"The pipe type unit cost is not valid.", /* ERR_NEWPIPE_PRICE */
			"Are you sure you want to remove the pipe type? Answering Yes will permanently remove it from the pipe type list.", /* ERR_NEWPIPE_REMOVE */
			"The pipe wall thickness must be in the range 1mm to 4mm.", /* ERR_NEWPIPE_WALL */
			"Could not write XPS file.", 	/* ERR_PRINT_OPENEDFILE */
			"has changed. Do you want to save the changes?", /* ERR_PROJECT_CHANGED */
			"Internal error opening the file. Does the file exist?", /* ERR_SAVE_OPENFILE */
			"The snap grid area must be in the range 10 metres to 5000 metres square.", /* ERR_SNAPGRID_AREA */
			"Changing the snap grid size may result in some objects not being selectable - do you want to continue?", /* ERR_SNAPGRID_CONTINUE */
			"Distance must be in the range 0.1 to 50 metres and must be a multiple of the snap grid.", /* ERR_SNAPGRID_DISTANCE */
			"Could net set the area. There are objects outside the new layout.", /* ERR_SNAPGRID_OBJECTSOUTSIDE */
			"The snap grid size must be in the range 0.1 metres to 10.0 metres", /* ERR_SNAPGRID_SIZE */
			"You are going to remove the detector with all the objects that it contains. Do you want to continue?", /* ERR_TREEVIEW_REMOVEDETECTOR */
			"You are going to remove the floor with all the objects that it contains. Do you want to continue?", /* ERR_TREEVIEW_REMOVEFLOOR */
			"" /* ERR_INTERNAL_UNASSIGNED */
		};

	
		/// <summary>
		/// Values run from 0 upward with no gaps. Each member after ERR_NOERROR takes the previous
		/// value plus one, so the position of a member in this list is its index into errorString.
		/// For example, ERR_CALCOPTIONS_TOLERANCE is 62, so errorString[62] is "The tolerance must
		/// be in the range 20 to 100%".
		/// </summary>
		public enum ErrorType
		{
			/// <summary>
			/// Zero means no message: every method's range check starts above this value, so
			/// passing it shows nothing.
			/// </summary>
			ERR_NOERROR = 0,
			ERR_AUTOHOLE_OBLIQUE,					/* 1 */
			ERR_AUTOADD_WARNING,					/* 2 */
			ERR_IMAGE_ON_HTML,						/* 3 */
			ERR_CADOBJECT_BADANCILLARYPOSITION,		/* 4 */
			ERR_CADOBJECT_MAXANCILLARYS,			/* 5 */
			ERR_CADOBJECT_MAXCONDENSATIONTRAPS,		/* 6 */
			ERR_CADOBJECT_BADCOORDINATE,			/* 7 */
			ERR_CADOBJECT_BADHOLEPOSITION,			/* 8 */
			ERR_CADOBJECT_BURNERMISSING,			/* 9 */
			ERR_CADOBJECT_BURNERSIZE,				/* 10 */
			ERR_CADOBJECT_HRRPUA,					/* 11 */
			ERR_CADOBJECT_CAPILLARYDIAMETER,		/* 12 */
			ERR_CADOBJECT_CAPILLARYLENGTH,			/* 13 */
			ERR_CADOBJECT_DETECTORINPLACE,			/* 14 */
			ERR_CADOBJECT_ENDCAPPOSITION,			/* 15 */
			ERR_CADOBJECT_ENDCAP_WITH_MAX_HOLES,	/* 16 */
			ERR_CADOBJECT_EXHAUST,					/* 17 */
			ERR_CADOBJECT_HOLEATTHEEND,				/* 18 */
			ERR_CADOBJECT_HOLESIZE,					/* 19 */
			ERR_CADOBJECT_MAXANCILLARIES,			/* 20 */
			ERR_CADOBJECT_MAXBURNERS,				/* 21 */
			ERR_CADOBJECT_MAXCAPILLARIES,			/* 22 */
			ERR_CADOBJECT_MAXDETECTORS,				/* 23 */
			ERR_CADOBJECT_MAXENDCAPS,				/* 24 */
			ERR_CADOBJECT_MAXFLOORS,				/* 25 */
			ERR_CADOBJECT_MAXHOLES,					/* 26 */
			ERR_CADOBJECT_MAXPIPES,					/* 27 */
			ERR_CADOBJECT_MAXPSUS,					/* 28 */
			ERR_CADOBJECT_MAXBATTERIES,				/* 29 */
			ERR_CADOBJECT_MAXDISPLAYS,				/* 30 */
			ERR_CADOBJECT_MAXTOTALENDCAPS,			/* 31 */
			ERR_CADOBJECT_NUMBEROFDETECTORS,		/* 32 */
			ERR_CADOBJECT_ONEOBJECTONPOS,			/* 33 */
			ERR_CADOBJECT_PIPESNOTALLOWED,			/* 34 */
			ERR_CALC_3TS_NOT_ALLOWED,				/* 35 */
			ERR_CALC_CANCELOPERATION,				/* 36 */
			ERR_CALC_CANCELLED,						/* 37 */
			ERR_CALC_FLOWBALANCE,					/* 38 */
			ERR_CALC_HIGHFLOW,						/* 39 */
			ERR_CALC_HOLEBALANCE,					/* 40 */
			ERR_CALC_INTERNAL,						/* 41 */
			ERR_CALC_LOWFLOW,						/* 42 */
			ERR_CALC_MAXTPIECES,					/* 43 */
			ERR_CALC_NCHOLES,						/* 44 */
			ERR_CALC_NCPIPES,						/* 45 */
			ERR_CALC_NOENDCAP,						/* 46 */
			ERR_CALC_NOCLOSER,						/* 47 */
			ERR_CALC_NOFASTER,						/* 48 */
			ERR_CALC_NOOBJECTSDEFINED,				/* 49 */
			ERR_CALC_NOPIPES,						/* 50 */
			ERR_CALC_PIPEFLOWRATE,					/* 51 */
			ERR_CALC_RESULTS,						/* 52 */
			ERR_CALC_LOWTRANSITTIME,				/* 53 */
			ERR_CALC_HIGHTRANSITTIME,				/* 54 */
			ERR_CALC_UNDEFINEDDETECTOR,				/* 55 */
			ERR_CALC_UNSUPPORTEDANGLE,				/* 56 */
			ERR_CALCOPTIONS_UPDATE,					/* 57 */
			ERR_CALCOPTIONS_CHANGE,					/* 58 */
			ERR_CALCOPTIONS_MIN,					/* 59 */
			ERR_CALCOPTIONS_MINMAX,					/* 60 */
			ERR_CALCOPTIONS_MAX,					/* 61 */
			ERR_CALCOPTIONS_TOLERANCE,				/* 62 */
			ERR_CALCOPTIONS_TRANSIT,				/* 63 */
			ERR_CALCOPTIONS_ALARMFACTOR,			/* 64 */
			ERR_CALCOPTIONS_NANOALARMFACTOR,		/* 65 */
			ERR_CALCOPTIONS_SENSITIVITY,			/* 66 */
			ERR_CALCOPTIONS_MS_SENSITIVITY,			/* 67 */
			ERR_CALCOPTIONS_NANO_SENSITIVITY,		/* 68 */
			ERR_CALCOPTIONS_PRESSURE,				/* 69 */
			ERR_CALCOPTIONS_TEMPERATURE,			/* 70 */
			ERR_DXF_INCORRECTVALUE,					/* 71 */
			ERR_DXF_BIGIMAGE,						/* 72 */
			ERR_DXF_OUTOFMEMORY,					/* 73 */
			ERR_FASTSETUP_DIMENSION,				/* 74 */
			ERR_FASTSETUP_DETECTORHEIGHT,			/* 75 */
			ERR_FASTSETUP_DETECTORHEIGHTRANGE,		/* 76 */
			ERR_HOLESIZE_BENDRADIUS,				/* 77 */
			ERR_HOLESIZE_CAPILLARYBORE,				/* 78 */
			ERR_HOLESIZE_ENDCAPSIZE,				/* 79 */
			ERR_HOLESIZE_POINTRADIUS,				/* 80 */
			ERR_IMPORT_ERROR,						/* 81 */
			ERR_IO_XMLREADPERMISSIONS,				/* 82 */
			ERR_IO_XMLWRITEPERMISSIONS,				/* 83 */
			ERR_NEWPIPE_CLIPSPACING,				/* 84 */
			ERR_NEWPIPE_COUNT,						/* 85 */
			ERR_NEWPIPE_INTERNAL,					/* 86 */
			ERR_NEWPIPE_LENGTH,						/* 87 */
			ERR_NEWPIPE_NAME,						/* 88 */
			ERR_NEWPIPE_OUTSIDEDIAMETER,			/* 89 */
			ERR_NEWPIPE_PRICE,						/* 90 */
			ERR_NEWPIPE_REMOVE,						/* 91 */
			ERR_NEWPIPE_WALL,						/* 92 */
			ERR_PRINT_OPENEDFILE,					/* 93 */
			ERR_PROJECT_CHANGED,					/* 94 */
			ERR_SAVE_OPENFILE,						/* 95 */
			ERR_SNAPGRID_AREA,						/* 96 */
			ERR_SNAPGRID_CONTINUE,					/* 97 */
			ERR_SNAPGRID_DISTANCE,					/* 98 */
			ERR_SNAPGRID_OBJECTSOUTSIDE,			/* 99 */
			ERR_SNAPGRID_SIZE,						/* 100 */
			ERR_TREEVIEW_REMOVEDETECTOR,			/* 101 */
			ERR_TREEVIEW_REMOVEFLOOR,				/* 102 */
			/// <summary>
			/// Value 103, used as the exclusive upper bound in each range check, so its own empty
			/// table entry is never shown.
			/// </summary>
			ERR_INTERNAL_UNASSIGNED,				/* 103 */
			/// <summary>
			/// Value 104, one past the last table entry; it has no text and is also rejected by the
			/// range checks.
			/// </summary>
			ERR_END_OF_ERRORS
		}

		/// <summary>
		/// Shows an OK-only box with the chosen icon, which defaults to the error symbol. Returns
		/// nothing, so callers cannot tell whether a box appeared. Out-of-range codes, a null
		/// result from Translator.GetString and any exception all end silently.
		/// </summary>
		public static void ShowError(ErrorType type, MessageBoxImage image = MessageBoxImage.Error)
		{
			// Any exception from the lookup or from MessageBox.Show is caught and dropped by the
			// empty catch block, so this method never throws to its caller.
			try
			{					
				// Accepts only values 1 to 102. Zero, ERR_INTERNAL_UNASSIGNED (103),
				// ERR_END_OF_ERRORS (104) and any value cast in from outside the enum are skipped
				// before the array is touched, so an out-of-bounds index cannot occur here. For
				// example, (ErrorType)150 fails the second test and nothing is shown.
				if ((int)type > (int)ErrorType.ERR_NOERROR && (int)type < (int)ErrorType.ERR_INTERNAL_UNASSIGNED)
				{
					// The key is the enum member's name from ToString, such as "ERR_NEWPIPE_WALL".
					// The second argument is the table entry at the same position.
					string error = Translator.GetString(type.ToString(), errorString[(int)type]);
					// Only null stops the box. An empty string is not null, so an empty text
					// returned by the lookup is still displayed.
					if (error != null)					
					{
						// The caption is always "PipeCAD". Only the icon varies, chosen by the
						// caller or by ShowInfo.
						MessageBox.Show(error, "PipeCAD", MessageBoxButton.OK, image);
					}
				}
			}
			catch
			{
			} 
		}

		/// <summary>
		/// Asks a Yes/No question and returns true only when the user presses Yes. A No answer, an
		/// out-of-range code and a null lookup result all return false, so callers cannot tell
		/// these cases apart. There is no try/catch here, so exceptions from the lookup or the
		/// dialog reach the caller.
		/// </summary>
		public static bool ShowQuestion(ErrorType type)
		{
			
			
			// Same 1 to 102 window as ShowError, which keeps the array index in bounds.
			if ((int)type > (int)ErrorType.ERR_NOERROR && (int)type < (int)ErrorType.ERR_INTERNAL_UNASSIGNED)
			{
				string error = Translator.GetString(type.ToString(), errorString[(int)type]);
				if (error != null)					
				{
					// Closing the box in a way that returns anything other than Yes falls through
					// to the false result.
					if (MessageBox.Show(error, "PipeCAD", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
					{
						return true;
					}

				}
			}
			// Reached for every case except an explicit Yes.
			return false;
			
		}

		/// <summary>
		/// Shows Yes, No and Cancel buttons and passes the user's choice back unchanged. When no
		/// box can be shown, it reports Cancel. Exceptions are not caught here either.
		/// </summary>
		public static MessageBoxResult YesNoCancelQuestion(ErrorType type)
		{


			// Same index window as the other lookups: values 0, 103, 104 and anything outside the
			// enum skip straight to the Cancel result.
			if ((int)type > (int)ErrorType.ERR_NOERROR && (int)type < (int)ErrorType.ERR_INTERNAL_UNASSIGNED)
			{
				string error = Translator.GetString(type.ToString(), errorString[(int)type]);
				if (error != null)
				{
					return MessageBox.Show(error, "PipeCAD", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
				}
			}
			// Out-of-range codes and a null text give Cancel, the same value as the user pressing
			// Cancel. Callers that treat Cancel as "abort" therefore abort when no question was
			// asked.
			return MessageBoxResult.Cancel;

		}

		/// <summary>
		/// Despite the parameter name, the argument is the message text itself. It goes straight to
		/// MessageBox.Show with no table lookup, no range check and no translation. This lets a
		/// caller show text it built itself. For example, the ERR_PROJECT_CHANGED entry begins
		/// mid-sentence with "has changed.", so text built around it can be shown through this
		/// overload.
		/// </summary>
		public static MessageBoxResult YesNoCancelQuestion(String type)
		{
			return MessageBox.Show(type, "PipeCAD", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
		}

		/// <summary>
		/// Gives the same behaviour as ShowError, including the range check, the null check and the
		/// silent catch, but with the information icon instead of the error icon.
		/// </summary>
		public static void ShowInfo(ErrorType type)
		{
			// Delegating rather than copying the body keeps both methods on one lookup path, so a
			// change to ShowError's checks applies here too.
			ShowError(type, MessageBoxImage.Information);
		}
		
	};
}
