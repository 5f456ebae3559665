/*
 * Saves or saves-as a project or global user library through platform commands. Each call finds
 * its working context through the object's IWorkingContextProvider service. SaveAs branches on the
 * context scope: projects go through the "Common.SaveProjectAs" command, and any other scope goes
 * through the global-library save-as command. Both paths report whether the command was handled
 * and return null when the command was canceled or nothing exists at the target path afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommandHandling;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.UserProjectManagement.BL.GlobalLibrary;

namespace Siemens.Automation.TcGateway.Ui
{
	internal class TcGatewaySaveManager : ITcGatewaySaveManager
	{
		private ITcGatewayCommonUtils m_TcGatewayCommonUtils;

		private IGlobalLibraryManagerAccessWrapper m_GlobalLibraryManagerAccessWrapper;

		private IGlobalLibraryManagerAccessWrapper GlobalLibraryManagerAccessWrapper => m_GlobalLibraryManagerAccessWrapper ?? (m_GlobalLibraryManagerAccessWrapper = new GlobalLibraryManagerAccessWrapper());

		/// <summary>
		/// Settable so a different utility can be supplied; otherwise one is created on first read.
		/// </summary>
		public ITcGatewayCommonUtils TcGatewayCommonUtils
		{
			get
			{
				return m_TcGatewayCommonUtils ?? (m_TcGatewayCommonUtils = new TcGatewayCommonUtils());
			}
			set
			{
				m_TcGatewayCommonUtils = value;
			}
		}

		/// <summary>
		/// Saves in place through the ProjectManager DLC of the object's own working context.
		/// </summary>
		public void Save(ICoreObject projectOrLibraryObject)
		{
			((IProjectManager)((projectOrLibraryObject as IServiceProvider).GetService(typeof(IWorkingContextProvider)) as IWorkingContextProvider).WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.ProjectManager")).SaveProject(projectOrLibraryObject.Persistence);
		}

		/// <summary>
		/// isNotHandled is set true when the save-as command did not report Success.
		/// </summary>
		public ICoreObject SaveAs(ICoreObject projectOrLibraryObject, string newRevisionFolderPath, ICommandProcessor cmdProcessor, out bool isNotHandled)
		{
			// Only the exact scope "Project" takes the project route; any other scope, including
			// null, is treated as a library.
			IWorkingContext workingContext = ((projectOrLibraryObject as IServiceProvider).GetService(typeof(IWorkingContextProvider)) as IWorkingContextProvider).WorkingContext;
			if (workingContext.Scope == "Project")
			{
				return ProjectSaveAs(projectOrLibraryObject, newRevisionFolderPath, cmdProcessor, out isNotHandled);
			}
			return LibrarySaveAs(projectOrLibraryObject, newRevisionFolderPath, workingContext, cmdProcessor, out isNotHandled);
		}

		private ICoreObject ProjectSaveAs(ICoreObject projectObject, string newRevisionFolderPath, ICommandProcessor cmdProcessor, out bool isNotHandled)
		{
			// Silent suppresses the command's own dialogs; Path supplies the target that would
			// otherwise be asked for.
			NameObjectCollection parameters = new NameObjectCollection(1)
			{
				{
					"Path",
					newRevisionFolderPath
				},
				{
					"Silent",
					true
				}
			};
			CommandResult commandResult = TcGatewayCommonUtils.CreateAndExecuteCommand(cmdProcessor, "Common.SaveProjectAs", new ICoreObject[1]
			{
				projectObject
			}, parameters, false);
			// Canceled and Failed both set isNotHandled to true.
			isNotHandled = (commandResult.ReturnCode != CommandReturnCodes.Success);
			if (commandResult.ReturnCode == CommandReturnCodes.Canceled)
			{
				return null;
			}
			// Success is judged by a file existing at the target path, not by the return code
			// alone.
			if (!File.Exists(newRevisionFolderPath))
			{
				return null;
			}
			// Returns the same object that was passed in, not a newly opened one.
			return projectObject;
		}

		private ICoreObject LibrarySaveAs(ICoreObject sourceLibraryCoreObj, string newRevisionFolderPath, IWorkingContext libraryWorkingContext, ICommandProcessor cmdProcessor, out bool isNotHandled)
		{
			// The library to save is found by its starter file: the source's starter file path is
			// compared with that of each opened user library.
			IStarterFileInfo starterFileInfo = TcGatewayCommonUtils.GetStarterFileInfo(sourceLibraryCoreObj.Persistence.ProjectPath);
			// Global libraries are managed two working-context levels above the library's own
			// context.
			IGlobalLibraryManager globalLibraryManager = GlobalLibraryManagerAccessWrapper.LoadFromWorkingContext(libraryWorkingContext.ParentWorkingContext.ParentWorkingContext);
			IGlobalLibrary globalLibrary = null;
			foreach (IGlobalLibrary item in globalLibraryManager.AvailableLibraries.Where(IsUserLibrary))
			{
				if (!item.IsOpened)
				{
					continue;
				}
				IStarterFileInfo starterFileInfo2 = TcGatewayCommonUtils.GetStarterFileInfo((item.EnvironmentRootObject as ICoreObject).Persistence.ProjectPath);
				if (starterFileInfo.StarterFilePath == starterFileInfo2.StarterFilePath)
				{
					globalLibrary = item;
					// First match wins; if none matches, globalLibrary stays null when the command
					// data is built.
					break;
				}
			}
			CommandResult commandResult = ((ICommandData)new SaveAsGlobalLibraryCommandData(globalLibrary, newRevisionFolderPath)).Execute(cmdProcessor);
			isNotHandled = (commandResult.ReturnCode != CommandReturnCodes.Success);
			if (commandResult.ReturnCode == CommandReturnCodes.Canceled)
			{
				return null;
			}
			if (!File.Exists(newRevisionFolderPath))
			{
				return null;
			}
			// Returns the matched library's root object.
			return globalLibrary.EnvironmentRootObject as ICoreObject;
		}

		private bool IsUserLibrary(IGlobalLibrary userLib)
		{
			return userLib.LibraryType == GlobalLibraryType.UserLibrary;
		}
	}
}
