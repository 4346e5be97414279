<%@ Page Language="C#" AutoEventWireup="true" Inherits="UpdateFeeallotanddailytrans" %>
