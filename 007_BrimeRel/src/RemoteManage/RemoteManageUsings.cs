// Names the remote-management files write that stand for types of other namespaces.
global using RemoteManageUtil = RemoteManagement.RemoteManageUtil;
global using NetworkConnectionStatusChangedHandler = System.EventHandler<IDComponent.Utility.NetworkManager.NetworkConnectionStatusChangedArgs>;
global using TCP = IDComponent.TCP;
