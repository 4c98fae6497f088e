<?xml version="1.0" encoding="utf-8"?>
<!-- Text only: the page of a slide, section or sheet, each picture by its description, each chart
     by a table of its data (all in common.xslt). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:import href="common.xslt"/>
	<xsl:output method="html" encoding="utf-8" indent="yes"/>
</xsl:stylesheet>
