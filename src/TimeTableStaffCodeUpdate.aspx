<%@ Page Language="C#" AutoEventWireup="true" Inherits="TimeTableStaffCodeUpdate" %>
